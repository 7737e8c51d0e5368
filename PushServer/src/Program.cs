/*
 * Entry point of the push server. It reads its settings, checks the database, starts PushListener,
 * and then blocks the main thread forever while the listener's background thread serves requests.
 * Exit code 1 means the database check failed.
 */
using System;
using System.Configuration;
using System.Threading;

namespace PushServer
{
    /// <summary>
    /// Starts the push server with the settings of PushServer.exe.config (ConnectionString,
    /// Prefix, ClientId) and runs until stopped.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // BasicConfigurator sends log4net output, including PushListener's errors, to the
            // console.
            log4net.Config.BasicConfigurator.Configure();
            string connectionString = ConfigurationManager.AppSettings["ConnectionString"];
            string prefix = ConfigurationManager.AppSettings["Prefix"];
            DataBaseConnector db = new DataBaseConnector(connectionString);
            if (!db.VerifyConnection())
            {
                Console.WriteLine("The database can't be reached: " + connectionString);
                return 1;
            }

            PushListener server = new PushListener(db, prefix, ConfigurationManager.AppSettings["ClientId"]);
            server.Push += (sender, e) => Console.WriteLine("Punch: SN={0} device={1} employee={2} time={3:yyyy-MM-dd HH:mm:ss} status={4} card={5} client={6}",
                e.SerialNumber, e.IdDevice, e.IdEmployees, e.MovementDate, e.Inoutstatus, e.Cardno, e.ClientId);
            server.Start();
            Console.WriteLine("Push server listening on " + prefix);
            // The listener runs on a background thread, so Main must block here or the process
            // would end. Thread.Sleep(Timeout.Infinite) does not return, so the return 0 below is
            // not reached.
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
