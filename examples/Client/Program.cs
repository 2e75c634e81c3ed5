// Does the desktop client's part: creates KNmDncus in place of a MIDAS application server and
// calls it through its two interfaces, printing each result.
using System;
using KNmDncusBD;

namespace Client
{
    static class Program
    {
        /// <summary>
        /// Formats a value for the console: an object array as its items in brackets joined by
        /// commas, a byte array as hex pairs joined by hyphens (bytes 1, 2, 3 give 01-02-03), and
        /// anything else through Convert.ToString, which turns null into an empty string.
        /// </summary>
        static string Show(object value)
        {
            object[] items = value as object[];
            byte[] bytes = value as byte[];
            return items != null ? "[" + string.Join(", ", items) + "]"
                : bytes != null ? BitConverter.ToString(bytes) : Convert.ToString(value);
        }

        static int Main(string[] args)
        {
            KNmDncus created = new KNmDncus();
            // One instance is used through both interfaces, so calls on either view reach the same
            // object.
            IKNmDncus server = created;
            Midas.IAppServer provider = created;
            // args[0] is required and is given as both addresses; with no arguments this indexing
            // throws.
            server.Set_Appserver(args[0], args[0]);

            object loginOut;
            string error;
            // The user name is the optional second argument; without it an empty name is sent.
            int login = server.ProgramLogin(new object[] { args.Length > 1 ? args[1] : "" }, out loginOut, out error);
            Console.WriteLine("ProgramLogin: " + login + " " + Show(loginOut) + " " + error);
            // Either a non-zero result or a non-empty error message counts as failure, which
            // disposes the instance and ends with exit code 1.
            if (login != 0 || error != "")
            {
                created.Dispose();
                return 1;
            }

            server.AsignaEmpresa(new object[] { "01" });
            Console.WriteLine("AsignaEmpresa: 01");

            int errors;
            object owner = null;
            object rest = provider.AS_ApplyUpdates("Empleados", new byte[] { 1, 2, 3 }, 0, out errors, ref owner);
            Console.WriteLine("AS_ApplyUpdates: " + errors + " errors, left over " + rest.GetType().Name);

            int count;
            object parameters = "activo";
            object records = provider.AS_GetRecords("Empleados", -1, out count, 0, null, ref parameters, ref owner);
            Console.WriteLine("AS_GetRecords: " + Show(records) + " (" + count + " params)");
            Console.WriteLine("AS_GetProviderNames: " + Show(provider.AS_GetProviderNames()));

            object rows;
            int result = server.EjecutarSQL(new object[] { "SELECT 1 FROM DUAL" }, out rows, out error);
            Console.WriteLine("EjecutarSQL: " + result + " " + Show(rows) + " " + error);
            Console.WriteLine("BuscarFechaServidor: " + server.BuscarFechaServidor());

            created.Dispose();
            return 0;
        }
    }
}
