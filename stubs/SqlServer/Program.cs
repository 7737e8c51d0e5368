// Stand-in for SQL Server, which can't be had here: it listens on 127.0.0.1, speaks the part of
// TDS 7.4 that the framework's SqlClient uses, and keeps the data in a SQLite file through
// Microsoft.Data.Sqlite, which does the SQL work.
// Usage: SqlServer --port 14330 --data program.db [--init database/schema.sql]
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 14330;
            string data = "program.db", init = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--data": data = args[i + 1]; break;
                    case "--init": init = args[i + 1]; break;
                    default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
                }
            }

            string connectionString = new SqliteConnectionStringBuilder { DataSource = data, DefaultTimeout = 30 }.ToString();
            bool isNew = !File.Exists(data);
            using (var con = new SqliteConnection(connectionString))
            {
                con.Open();
                if (isNew && init != null)
                {
                    // GO lines separate the batches, as SQL Server's tools take them.
                    foreach (string batch in Regex.Split(File.ReadAllText(init), @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
                    {
                        if (batch.Trim().Length == 0) continue;
                        using var cmd = con.CreateCommand();
                        cmd.CommandText = Rewrite(batch);
                        cmd.ExecuteNonQuery();
                    }
                }
            }

            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + port + ", data in " + Path.GetFullPath(data));
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => new Session(client, connectionString).Run()) { IsBackground = true }.Start();
            }
        }

        /// <summary>
        /// Rewrites only the T-SQL that SQLite lacks and the project's SQL uses.
        /// </summary>
        public static string Rewrite(string sql)
        {
            sql = Regex.Replace(sql, @"^\s*SET\s+DATEFORMAT\s+\w+\s*;?", "", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bINT\s+IDENTITY\s*\(\s*1\s*,\s*1\s*\)", "INTEGER", RegexOptions.IgnoreCase);
            return Regex.Replace(sql, @"(\[dbo\]|\bdbo)\.", "", RegexOptions.IgnoreCase);
        }
    }
}
