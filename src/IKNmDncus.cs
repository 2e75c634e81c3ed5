/*
 * Declares the COM-visible contract through which COM clients connect, log in, choose a company
 * and run server requests, each forwarded to a WCF service.
 */
using System;
using System.Runtime.InteropServices;


namespace KNmDncusBD
{
    [Guid("8308953D-21E1-4504-B556-D24A8CB920B6"), ComVisible(true)]
    public interface IKNmDncus
    {
        /// <summary>
        /// Must come first: it builds the channel every other call uses.
        /// </summary>
        void Set_Appserver(string broker, string server);

        /// <summary>
        /// A communication or timeout failure returns 0 with the message in p_txtError.
        /// </summary>
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);

        int Generic(object pDataIN, out object pDataOUT);

        DateTime BuscarFechaServidor();

        void ActualizarSalidas(string pStCodProg);

        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);

        int GenerarRMT(object pDataIN);

        void AsignaEmpresa(object pDataIN);

        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);

    }
}
