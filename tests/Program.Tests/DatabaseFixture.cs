/*
 * Runs a SQL Server compatible server process as an xUnit collection fixture and gives the tests
 * helpers to run SQL on it. The constructor locates the solution root, starts the server through
 * dotnet on a free loopback port with a temporary data file and the schema script, and builds the
 * connection string. Execute and Query open a new connection for each call. Dispose drops pooled
 * connections, stops the process and deletes the data file.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Microsoft.ApplicationBlocks.Data;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Starts the SQL Server stand-in on a free loopback port with a fresh data file and
    /// database/schema.sql, for every test of the collection.
    /// </summary>
    public class DatabaseFixture : IDisposable
    {
        private readonly Process _server;
        private readonly string _data;

        public string ConnectionString { get; }
        public string Root { get; }

        public DatabaseFixture()
        {
            Root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(Root, "Program.sln"))) Root = Path.GetDirectoryName(Root);
            // The first SqlServer.dll found under any build output folder is used.
            string dll = Directory.GetFiles(Path.Combine(Root, "stubs", "SqlServer", "bin"), "SqlServer.dll", SearchOption.AllDirectories).First();
            int port = FreePort();
            _data = Path.Combine(Path.GetTempPath(), "program-tests-" + Guid.NewGuid() + ".db");
            _server = Process.Start(new ProcessStartInfo("dotnet", string.Format("\"{0}\" --port {1} --data \"{2}\" --init \"{3}\"", dll, port, _data, Path.Combine(Root, "database", "schema.sql")))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            // Blocks until the server writes its first output line, so no test connects before the
            // server has printed it.
            _server.StandardOutput.ReadLine();
            ConnectionString = string.Format("Server=127.0.0.1,{0};Database=Program;User Id=sa;Password=sa;Encrypt=false", port);
        }

        /// <summary>
        /// Binding to port 0 lets the system pick an unused port, which is released at once and
        /// handed back for the caller to bind.
        /// </summary>
        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public int Execute(string sql, params SqlParameter[] parameters)
        {
            using (var con = new SqlConnection(ConnectionString))
            {
                return SqlHelper.ExecuteNonQuery(con, CommandType.Text, sql, parameters);
            }
        }

        public DataTable Query(string sql, params SqlParameter[] parameters)
        {
            using (var con = new SqlConnection(ConnectionString))
            {
                // Only the first result table is returned.
                return SqlHelper.ExecuteDataset(con, CommandType.Text, sql, parameters).Tables[0];
            }
        }

        public void Dispose()
        {
            // Pooled connections are cleared first so none stay open to the server when it is
            // stopped.
            SqlConnection.ClearAllPools();
            _server.Kill();
            // Waits at most five seconds for the process to end before the data file is deleted.
            _server.WaitForExit(5000);
            File.Delete(_data);
        }
    }

    /// <summary>
    /// Ties the "database" collection name to the fixture, so one fixture instance serves every
    /// class marked with that collection.
    /// </summary>
    [CollectionDefinition("database")]
    public class DatabaseCollection : ICollectionFixture<DatabaseFixture>
    {
    }
}
