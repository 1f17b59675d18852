// Stand-in for Microsoft SQL Server, for running and testing the program on machines without it.
// It listens on 127.0.0.1 and answers the TDS protocol of the managed System.Data.SqlClient; each
// database is an SQLite file in the data folder, and T-SQL is rewritten into SQLite SQL.
//
//   dotnet SqlServerStandIn.dll [--port 1433] [--data ./sqldata] [--no-autocreate]
//   environment: SQLSTUB_PORT, SQLSTUB_DATA, SQLSTUB_AUTOCREATE=0, SQLSTUB_LOG=1 (log every statement)
//
// Connection string: "Data Source=127.0.0.1,PORT;Initial Catalog=NAME;User ID=sa;Password=any".
// A login is accepted as given (the program's own user table checks its users). A database that does
// not exist is created at login unless auto-create is off (then the login fails as on SQL Server).
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SqlServerStandIn
{
    static class Program
    {
        static int Main(string[] args)
        {
            int port = int.TryParse(Environment.GetEnvironmentVariable("SQLSTUB_PORT"), out var p) ? p : 1433;
            string data = Environment.GetEnvironmentVariable("SQLSTUB_DATA") ?? "sqldata";
            bool autoCreate = Environment.GetEnvironmentVariable("SQLSTUB_AUTOCREATE") != "0";
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[++i]); break;
                    case "--data": data = args[++i]; break;
                    case "--no-autocreate": autoCreate = false; break;
                    default: Console.Error.WriteLine("usage: SqlServerStandIn [--port N] [--data DIR] [--no-autocreate]"); return 2;
                }
            }
            SQLitePCL.Batteries_V2.Init();
            var server = new Server(System.IO.Path.GetFullPath(data), autoCreate);
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1,{port}, data in {server.DataDir}");
            while (true)
            {
                var client = listener.AcceptTcpClient();
                client.NoDelay = true;
                new Thread(() => { using (client) new Session(server, client.GetStream()).Run(); }) { IsBackground = true }.Start();
            }
        }
    }
}
