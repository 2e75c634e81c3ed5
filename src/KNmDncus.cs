using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KactusDiscovery;
using KNmDncusBD.ServiceReference;//esta es la referencia al WCF IAppServerWcf


namespace KNmDncusBD
{
    /// <summary>
    /// COM class exposing the session-bound server contract to the desktop client. The client must
    /// call Set_Appserver, then ProgramLogin, before any other member, because every call goes
    /// through com and com is only created in Set_Appserver.
    /// </summary>
    [ComVisible(true), Guid("898967FC-9AB6-49BB-9AFB-8445BF70DFC4"),
    ProgId("KNmDncusBD.KNmDncus"),ClassInterface(ClassInterfaceType.AutoDual)]
    public class KNmDncus : KNmDncusBD.IKNmDncus, Midas.IAppServer, IDisposable
    {
        private IAppServerWcf com;
        /// <summary>
        /// g_data_in holds the login arguments of the last ProgramLogin call, and g_empresa those of
        /// the last successful AsignaEmpresa call, so a reconnect can log in again and choose the
        /// same company without the caller's help.
        /// </summary>
        private object g_data_in, g_data_out, g_empresa;
        //se agrego estas tres variables porque son necesarias para cuando el objeto se partio y haya timeout 
        private string g_Txterror;
        /// <summary>
        /// Broker and server kept so that InicializaServer can rebuild the channel after it drops.
        /// </summary>
        private string g_broker, g_server;
        /// <summary>
        /// Fixed inactivity message sent to the client on timeouts in place of the WCF text.
        /// </summary>
        private string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";                                                 

        public KNmDncus()
        {
        }

        /// <summary>
        /// Metodo invocado internamente por el wrapper del WCF para inicializar el objeto
        /// en caso de que exista timeout
        /// </summary>
        void InicializaServer()
        {
            // The broker and server arguments are reused from the last Set_Appserver call, so a
            // reconnect always goes to the same endpoint pair.
            Set_Appserver(g_broker, g_server);
            // ProgramLogin is called again with the login data kept from the last successful call.
            // A return of 1 is turned into a COMException carrying the server text. A
            // communication or timeout error during this login returns 0, so that failure does not
            // stop the caller from retrying, unless a company is then chosen again and fails too.
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
            {
                throw new COMException(g_Txterror);
            }
            // The company chosen before the channel dropped is chosen again on the new session.
            if (g_empresa != null)
            {
                AsignaEmpresa(g_empresa);
            }
        }


        /// <summary>
        /// Metodo inicilizador del objeto para que se comunique con el WCF 
        /// </summary>
        /// <param name="broker">El Broker para el balanceo del WCF</param>
        /// <param name="server">El server donde se encuentra el WCF</param>
        public void Set_Appserver(string broker, string server)
        {
            //estas son globales para que se usen en el metodo InicializaServer
            g_broker = broker;
            // Both endpoint values must be stored before the channel is built, so a later
            // reconnect uses the same pair.
            g_server = server;

            // The contract requires a session, so a new channel means a new server session. Server
            // state from earlier calls, such as the company chosen with AsignaEmpresa, is not
            // carried over by this line. Only InicializaServer repeats the login and the company on it.
            com = new ServiceWrapper<IAppServerWcf>(broker, server).Channel;
        }
        private void OnChannelFaulted(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Metodo invocado por el visor de instancias para hacer el servidor de aplicaciones y los delta de masterdetail
        /// se pone esta propiedad en Type=None en el archivo reg 
        /// </summary>
        /// <param name="ProviderName">El nombre del provider en el NSM(Nombre Sistema Module)</param>
        /// <param name="Delta">Los updates generados por el visor</param>
        /// <param name="MaxErrors">Los errores maximo para abortar la transaccion</param>
        /// <param name="ErrorCount">Retorna la cantidad de errores</param>
        /// <param name="OwnerData">El owner se puede usar para enviar informacion adicional que no va en el delta
        /// como parametros para inserciones, ids, etc, tecnicamente corresponde a lo que va dentro de un campo adaptertype
        /// o calculados en el visor que no necesitan ser actualizados</param>
        /// <returns>Retorna el delta, que no alcanzo a actualizar, si va vacio, significa que se actualizo todo bien</returns>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount,ref object OwnerData)
        {
            try
            {            
                // The call is retried once, after one reconnect, on a communication error or a
                // timeout. The delta may then be sent twice if the first attempt reached the
                // server before the connection failed.
                object aux = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors,out ErrorCount, ref OwnerData);
                if (aux == null)
                {
                    // A null result means every change was applied. It is returned as DBNull,
                    // because the COM caller reads an empty variant as "nothing left over" rather
                    // than as a null reference.
                    return DBNull.Value;
                }
                return aux;
            }
            catch (FaultException FaultEx)
            {
                throw new COMException(FaultEx.Message);
            }
            catch (CommunicationException)
            {
                //probablemente no se tenga que inicializar la conexion bajo este codigo, pero se pondra dado
                //que no se tienen errores de comunicacion reallizados por este tests.
                InicializaServer();
                object aux = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (aux == null)
                {
                    return DBNull.Value;
                }
                return aux;
            }
            catch (TimeoutException)
            {
                //probablemente no se tenga que inicializar la conexion bajo este codigo, pero se pondra dado
                //que no se tienen errores de comunicacion reallizados por este tests.
                InicializaServer();
                object aux = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (aux == null)
                {
                    return DBNull.Value;
                }
                return aux;
            }
            catch (Exception ex)
            {
                // Errors not handled above keep their type name, prefixed to the message, so the
                // COM client can tell where they came from.
                throw new COMException(ex.GetType().FullName + ex.Message);
            }        
        }


        /// <summary>
        /// Metodo invocado por el visor de instancias para hacer el servidor de aplicaciones y los l(ookup) les trae datos
        /// se pone esta propiedad en Type=None en el archivo reg
        /// </summary>
        /// <param name="ProviderName">El nombre del provider en el NSM(Nombre Sistema Module)</param>
        /// <param name="Count">El numero maximo de registros para traer</param>
        /// <param name="RecsOut">Retorna el numero de registros realmente traidos</param>
        /// <param name="Options">Retorna Osk o fso para indicar que significa CommandText</param>
        /// <param name="CommandText">Parte del plsql del select que trae los l(ookup)</param>
        /// <param name="Params">Los parametros del CommandText</param>
        /// <param name="OwnerData">El owner se puede usar para enviar informacion adicional que no va en el delta
        /// como parametros para inserciones, ids, etc, tecnicamente corresponde a lo que va dentro de un campo adaptertype
        /// o calculados en el visor que no necesitan ser actualizados</param>
        /// <returns>Retorna un objeto con los datos de los L(ookup) solicitados. Vendria siendo un DataSet</returns>
        public object AS_GetRecords(string ProviderName, int Count,
           out int RecsOut, int Options, string CommandText,
           ref object Params, ref object OwnerData)
        {

            // A null CommandText is sent as an empty string.
            if (CommandText == null)
            {
                CommandText = "";
            }
            if (Params is System.DBNull)
            {
                // A DBNull Params becomes an empty string, which the next step then wraps as a
                // one-item array.
                Params = "";
            }

            object[] l_Params;
            // The contract takes object[], so a single value is wrapped, for example 5 becomes { 5
            // }. The DBNull test always passes here, because DBNull was already replaced.
            if (Params is object[] && !(Params is System.DBNull))
            {
                l_Params = (object[])Params;

            }
            else
            {
                l_Params = new object[1];
                l_Params[0] = Params;
            }

            try
            {
                object Aux = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref l_Params, ref OwnerData);

                // Params is cleared on return, so the COM caller never gets back the array the
                // server changed.
                Params = "";
                return Aux;
            }
            catch (FaultException FaultEx)
            {
                throw new COMException(FaultEx.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                // The retry reuses l_Params as it was after the failed call, so its value depends
                // on how far that call got.
                object Aux = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref l_Params, ref OwnerData);

                Params = "";
                return Aux;
            }
            catch (TimeoutException)
            {
                InicializaServer();
                object Aux = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref l_Params, ref OwnerData);

                Params = "";
                return Aux;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }


        /// <summary>
        /// Metodo invocado por el visor de instancias para hacer el servidor de aplicaciones, programacion del cliente para el servidor
        /// se pone esta propiedad en Type=None en el archivo reg 
        /// </summary>
        /// <param name="ProviderName">El nombre del provider en el NSM(Nombre Sistema Module)</param>
        /// <param name="Data">Argumento en el NSM donde se le pasa al BroadCaster o total Count parametros</param>
        /// <returns>Retorna... dependiendo de la petición al BroadCaster NSM. Puede ser un Object[] o int cualquier cosa</returns>
        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] l_Data;
            // Any value that is not DBNull must be an object[]. Any other type fails the cast and
            // the error reaches COM as "System.InvalidCastException...". The cast happens before
            // the try block, so the catches below do not handle it.
            if (!(Data is System.DBNull))
            {
                l_Data = (object[])Data;
            }
            else
            {
                l_Data = new object[1];
                l_Data[0] = "";
            }

            try
            {
                return com.AS_DataRequest(ProviderName, l_Data);
            }
            catch (FaultException FaultEx)
            {
                throw new COMException(FaultEx.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                // One retry after reconnecting. A second failure is not caught and reaches the
                // caller as a raw WCF exception.
                return com.AS_DataRequest(ProviderName, l_Data);
            }
            catch (TimeoutException TimoutEx)
            {
                // Unlike ApplyUpdates and GetRecords, a timeout here is not retried. The client
                // receives the inactivity message and must log in again.
                throw new COMException(TimoutEx.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }


        /// <summary>
        /// Metodo invocado por el visor de instancias para hacer el servidor de aplicaciones, 
        /// obtiene el nombre de los provider registrados en el NSM.
        /// se pone esta propiedad en Type=None en el archivo reg 
        /// </summary>
        /// <returns>Un objeto que vendria siendo un array de string strings)</returns>
        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (FaultException FaultEx)
            {
                throw new COMException(FaultEx.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (TimeoutException TimoutEx)
            {
                throw new COMException(TimoutEx.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }


        /// <summary>
        /// Metodo invocado por el visor de instancias para hacer el servidor de aplicaciones, 
        /// trae los parametros de la programacion cliente para efectuar el PageServer.
        /// se pone esta propiedad en Type=None en el archivo reg 
        /// </summary>
        /// <param name="ProviderName">El nombre del provider en el NSM(Nombre Sistema Module)</param>
        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException FaultEx)
            {
                throw new COMException(FaultEx.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException TimoutEx)
            {
                throw new COMException(TimoutEx.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }


        /// <summary>
        /// Metodo invocado por el visor de instancias para hacer el servidor de aplicaciones, realiza el autorefresh de un registro delta del provider ProviderName.
        /// se pone esta propiedad en Type=None en el archivo reg 
        /// </summary>
        /// <param name="ProviderName">El nombre del provider en el NSM(Nombre Sistema Module)</param>
        /// <param name="Row">Argumento que se envio al provider en el datasetprovideragregate del visor</param>
        /// <param name="RequestType">Enumerador que indica el tipo del registro que tiene ccuoted valuesccuoted en el campo de kactus status prsv</param>
        /// <param name="OwnerData">El owner se puede usar para enviar informacion adicional que no va en el delta
        /// como parametros para inserciones, ids, etc, tecnicamente corresponde a lo que va dentro de un campo adaptertype
        /// o calculados en el visor que no necesitan ser actualizados</param>
        /// <returns>Un objeto que hace referencia al CDSDataTableType con los datos obtenidos del update.</returns>
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException FaultEx)
            {
                throw new COMException(FaultEx.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException TimoutEx)
            {
                throw new COMException(TimoutEx.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }


        /// <summary>
        /// Metodo invocado por el visor de instancias para hacer el servidor de aplicaciones, realiza un proceso adicional desde el visor.
        /// se pone esta propiedad en Type=None en el archivo reg 
        /// </summary>
        /// <param name="ProviderName">Nombre del provider en el NSM(Nombre Sistema Module)</param>
        /// <param name="CommandText">Es el proceso o proceso normal a efectuar</param>
        /// <param name="Params">El objeto args en dataset provider agregate con los logins, filtros, parametros</param>
        /// <param name="OwnerData">El owner se puede usar para enviar informacion adicional que no va en el delta
        /// como parametros para inserciones, ids, etc, tecnicamente corresponde a lo que va dentro de un campo adaptertype
        /// o calculados en el visor que no necesitan ser actualizados</param>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException FaultEx)
            {
                throw new COMException(FaultEx.Message);
            }
            catch (CommunicationException CommunicationEx)
            {
                // AS_Execute never reconnects or retries, even on a communication error. The WCF
                // message is passed on unchanged.
                throw new COMException(CommunicationEx.Message);
            }
            catch (TimeoutException TimoutEx)
            {
                throw new COMException(TimoutEx.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }






        //--------------------------------------------------------- SISTEMA ------------------------------------------------------------

        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                // The input is stored before the call, even if login then fails, so
                // InicializaServer replays the most recent attempt.
                g_data_in = p_data_in;
                object[] l_data_out;
                int value = com.ProgramLogin((object[])p_data_in, out l_data_out, out p_txtError);
                p_data_out = l_data_out;
                return value;
            }
            catch (FaultException FaultEx)
            {
                throw new COMException(FaultEx.Message);
            }
            catch (CommunicationException CommunicationEx)
            {
                // Communication and timeout failures are not thrown. p_data_out is set to 0, the
                // message is returned and the result is 0, so callers must check p_txtError as
                // well as the return value.
                p_data_out = 0;
                p_txtError = CommunicationEx.Message;
                return 0;
            }
            catch (TimeoutException TimoutEx)
            {
                p_data_out = 0;
                p_txtError = TimoutEx.Message;
                return 0; 
            }
            catch (Exception ex)
            {
                throw new COMException(ex.Message);
            }
        }

        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] l_DataIn;
            // A DBNull input is sent as a one-item array holding an empty string. Any other input
            // must already be an object[].
            if (pDataIN is DBNull)
            {
                l_DataIn = new object[1];
                l_DataIn[0] = "";
            }
            else
            {
                l_DataIn = (object[])pDataIN;
            }

            try
            {
                object[] l_DataOut;
                int value = com.Generic(l_DataIn, out l_DataOut);
                pDataOUT = l_DataOut;
                return value;
            }
            catch (FaultException FaultEx)
            {
                throw new COMException(FaultEx.Message);
            }
            catch (CommunicationException CommunicationEx)
            {
                // Generic and the members below never reconnect. Any channel failure reaches the
                // client as the inactivity message.
                throw new COMException(CommunicationEx.GetType().FullName + Message);
            }
            catch (TimeoutException TimoutEx)
            {
                throw new COMException(TimoutEx.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public DateTime BuscarFechaServidor()
        {          
            try
            {
                return com.BuscarFechaServidor();  
            }
            catch (FaultException FaultEx)
            {
                throw new COMException(FaultEx.Message);
            }
            catch (CommunicationException CommunicationEx)
            {
                throw new COMException(CommunicationEx.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException TimoutEx)
            {
                throw new COMException(TimoutEx.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        
        }

        public void ActualizarSalidas(string pStCodProg)
            {
        
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch(FaultException FaultEx)
            {
                throw new COMException(FaultEx.Message);
            }
            catch (CommunicationException CommunicationEx)
            {
                throw new COMException(CommunicationEx.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException TimoutEx)
            {
                throw new COMException(TimoutEx.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }

         
        }

        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua,out object pDataOUT)
        {
        
            try
            {
                object[] l_DataOut;
                com.BuscarPathProgramaArreglo((object[])pArrPrograma, pStParams, pStTipUsua, pStCodUsua, out l_DataOut);
                pDataOUT = l_DataOut;               
            }
            catch (FaultException FaultEx)
            {
                throw new COMException(FaultEx.Message);
            }
            catch (CommunicationException CommunicationEx)
            {
                throw new COMException(CommunicationEx.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException TimoutEx)
            {
                throw new COMException(TimoutEx.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        
        }

        public int GenerarRMT(object pDataIN)
        {
            
            try
            {
                return com.GenerarRMT((object[])pDataIN);
            }
            catch (FaultException FaultEx)
            {
                throw new COMException(FaultEx.Message);
            }
            catch (CommunicationException CommunicationEx)
            {
                throw new COMException(CommunicationEx.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException TimoutEx)
            {
                throw new COMException(TimoutEx.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        
        }
 
        public void AsignaEmpresa(object pDataIN)
        {
                     
             try
           {
               com.AsignaEmpresa((object[])pDataIN);
               g_empresa = pDataIN;
           }
           catch (FaultException FaultEx)
           {
               throw new COMException(FaultEx.Message);
           }
           catch (CommunicationException CommunicationEx)
           {
               throw new COMException(CommunicationEx.GetType().FullName + "  " + Message);
           }
           catch (TimeoutException TimoutEx)
           {
               throw new COMException(TimoutEx.GetType().FullName + "  " + Message);
           }
           catch (Exception ex)
           {
               throw new COMException(ex.GetType().FullName + "  " + ex.Message);
           }
       
        }   

        /// <summary>
        /// SQL execution reconnects once on a communication error or a timeout and runs again. A
        /// statement that did reach the server before the failure may therefore run twice.
        /// </summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            
            try
            {
                object[] l_DataOut;
                int value = com.EjecutarSQL((object[])pDataIN, out l_DataOut, out pStError);
                pDataOUT = l_DataOut;
                return value;
            }
            catch (FaultException FaultEx)
            {
                throw new COMException(FaultEx.Message);
            }
            catch (CommunicationException)
            {
                //probablemente no se tenga que inicializar la conexion bajo este codigo, pero se pondra dado
                //que no se tienen errores de comunicacion reallizados por este tests.
                InicializaServer();
                object[] l_DataOut;
                int value = com.EjecutarSQL((object[])pDataIN, out l_DataOut, out pStError);
                pDataOUT = l_DataOut;
                return value;
            }
            catch (TimeoutException)
            {
                //probablemente no se tenga que inicializar la conexion bajo este codigo, pero se pondra dado
                //que no se tienen errores de comunicacion reallizados por este tests.
                InicializaServer();
                object[] l_DataOut;
                int value = com.EjecutarSQL((object[])pDataIN, out l_DataOut, out pStError);
                pDataOUT = l_DataOut;
                return value;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        
        }
        //------------------------------------------ FIN SISTEMA --------------------------------------------------------------


        public void Dispose()
        {
            if (com != null)
            {
                // A faulted channel cannot be closed, because Close would throw. It is aborted
                // instead. Any other state is closed normally.
                if (((IClientChannel)com).State == CommunicationState.Faulted)
                {
                    ((IClientChannel)com).Abort();
                }
                else
                {
                     ((IClientChannel)com).Close();
                }
            }
        }
    }
}
