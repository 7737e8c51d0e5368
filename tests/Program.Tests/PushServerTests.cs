/*
 * Tests the push server by sending it the HTTP requests of an attendance terminal and checking the
 * replies, the database rows and the raised Push events. Each test instance starts its own
 * PushListener on a free port with a fresh serial number and collects every Push event. Commands
 * queued through the DataBaseConnector are fetched with getrequest and acknowledged with
 * devicecmd. The last test points a connector at a port with no server to check its failure
 * values.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Threading;
using PushServer;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The test plays the attendance terminal, sending its HTTP requests to the push server.
    /// </summary>
    [Collection("database")]
    public class PushServerTests
    {
        private readonly DatabaseFixture _db;
        private readonly DataBaseConnector _connector;
        private readonly string _url;
        /// <summary>
        /// A new eight-character serial for each test keeps one test's devices, punches and
        /// commands out of another's.
        /// </summary>
        private readonly string _sn = "SN" + Guid.NewGuid().ToString("N").Substring(0, 8);
        private readonly List<PushEventArgs> _punches = new List<PushEventArgs>();

        public PushServerTests(DatabaseFixture db)
        {
            _db = db;
            _connector = new DataBaseConnector(db.ConnectionString);
            _url = "http://127.0.0.1:" + DatabaseFixture.FreePort() + "/";
            // The client id given here comes back as ClientId on each raised punch.
            PushListener server = new PushListener(_connector, _url, "client-1");
            server.Push += (sender, e) => _punches.Add(e);
            server.Start();
        }

        private string Get(string path)
        {
            // Appends the terminal's serial as SN, using "&" if the path already has a query
            // string and "?" if not.
            return new WebClient().DownloadString(_url + "iclock/" + path + (path.Contains("?") ? "&" : "?") + "SN=" + _sn);
        }

        private string Post(string path, string body)
        {
            return new WebClient().UploadString(_url + "iclock/" + path + (path.Contains("?") ? "&" : "?") + "SN=" + _sn, body);
        }

        private DataTable Rows(string sql, string value)
        {
            return _db.Query(sql, new SqlParameter("@v", value));
        }

        [Fact]
        public void Greeting_UpdatesTheDeviceAndGivesTheOptions()
        {
            // The device row must exist before the greeting so the server can update it.
            _db.Execute("INSERT INTO Devices (serialNumber) VALUES (@sn)", new SqlParameter("@sn", _sn));
            string answer = Get("cdata?options=all");
            // The reply begins with the terminal's serial and then lists the options, including
            // TransFlag.
            Assert.StartsWith("GET OPTION FROM: " + _sn + "\n", answer);
            Assert.Contains("TransFlag=", answer);
            DataRow device = Rows("SELECT ipAddress, lastCommunication FROM Devices WHERE serialNumber = @v", _sn).Rows[0];
            Assert.Equal("127.0.0.1", device["ipAddress"]);
            Assert.Equal(DateTime.Now.Date, ((DateTime)device["lastCommunication"]).Date);
        }

        [Fact]
        public void Punches_AreStoredOnceAndRaised()
        {
            // Each ATTLOG line is tab-separated: user, time, status, verify code and two further
            // fields. The reply counts the lines received: 2, then 1.
            Assert.Equal("OK: 2", Post("cdata?table=ATTLOG", "101\t2026-12-01 08:00:00\t0\t1\t0\t0\n102\t2026-12-01 08:05:30\t1\t15\t0\t0\n"));
            Assert.Equal("OK: 1", Post("cdata?table=ATTLOG", "101\t2026-12-01 08:00:00\t0\t1\t0\t0\n"));

            // The repeated line is stored once, so two rows remain, ordered by user.
            DataTable rows = Rows("SELECT USERID, CHECKTIME, CHECKTYPE, VERIFYCODE FROM CHECKINOUT WHERE MACHINE = @v ORDER BY USERID", _sn);
            Assert.Equal(new[] { "101 0 1", "102 1 15" }, rows.Rows.Cast<DataRow>().Select(r => r["USERID"] + " " + r["CHECKTYPE"] + " " + r["VERIFYCODE"]));
            Assert.Equal(new DateTime(2026, 12, 1, 8, 5, 30), rows.Rows[1]["CHECKTIME"]);

            // A Push event is raised for every line received, the repeated one included, so three
            // in all; index 1 is the second line of the first post.
            Assert.Equal(3, _punches.Count);
            PushEventArgs e = _punches[1];
            Assert.Equal(new object[] { _sn, _sn, "102", new DateTime(2026, 12, 1, 8, 5, 30), 1, "", "client-1" },
                new object[] { e.SerialNumber, e.IdDevice, e.IdEmployees, e.MovementDate, e.Inoutstatus, e.Cardno, e.ClientId });
        }

        [Fact]
        public void UserLine_AddsTheEmployeeWithCardAndPassword()
        {
            string pin = new Random().Next(100000, 999999).ToString();
            // A USER line and an OPLOG line make two records; the six-digit random PIN keeps this
            // employee apart from those of other runs.
            Assert.Equal("OK: 2", Post("cdata?table=OPERLOG", "USER PIN=" + pin + "\tName=Ana Lima\tPri=0\tPasswd=4321\tCard=[0012345678]\tGrp=1\tTZ=0\nOPLOG 4\t0\t2026-12-01 08:00:00\t0\t0\t0\t0\n"));

            DataRow employee = Rows("SELECT idEmployees, name, deviceName, password, enable FROM Employees WHERE number = @v", pin).Rows[0];
            // The terminal name fills both name and deviceName, and the new employee is enabled.
            Assert.Equal(new object[] { "Ana Lima", "Ana Lima", "4321", true }, new[] { employee["name"], employee["deviceName"], employee["password"], employee["enable"] });
            DataTable cards = Rows("SELECT RfidCards.number FROM RfidCards, EmployeesRfidCards WHERE RfidCards.idRfidCards = EmployeesRfidCards.idRfidCards AND EmployeesRfidCards.idEmployees = @v", (string)employee["idEmployees"]);
            // The card number is stored without its brackets, with exactly one card linked.
            Assert.Equal("0012345678", Assert.Single(cards.Rows.Cast<DataRow>())["number"]);
        }

        [Fact]
        public void Command_IsFetchedAndAnsweredSoItIsNoLongerPending()
        {
            // "OK" means no command is pending for this serial.
            Assert.Equal("OK", Get("getrequest"));
            Assert.Equal(1, _connector.AddUserToDevice("7", "Ana", "0", "12", "555", "1", "0", _sn));
            string request = Get("getrequest");
            // The reply has the form C:<id>:<command>, so the id is the second colon-separated
            // field.
            string id = request.Split(':')[1];
            Assert.Equal("C:" + id + ":DATA UPDATE USERINFO PIN=7\tName=Ana\tPri=0\tPasswd=12\tCard=[555]\tGrp=1\tTZ=0\n", request);

            // Return=0 acknowledges the command; after that getrequest has nothing left to send,
            // and the row holds STATE 1 and Result "0".
            Assert.Equal("OK", Post("devicecmd", "ID=" + id + "&Return=0&CMD=DATA\n"));
            Assert.Equal("OK", Get("getrequest"));
            DataRow command = Rows("SELECT STATE, Result FROM CommandsGRPS WHERE idCommandsGRPS = @v", id).Rows[0];
            Assert.Equal(new object[] { 1, "0" }, command.ItemArray);

            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // Under de-DE the date format differs from the default culture; the ExecutedDate
            // checked below must still come out within the last minute of UTC time.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal(1, _connector.UpdateCommand(id, "1", "0"));
            }
            finally
            {
                // The culture is restored in finally so a failed assertion cannot leave it changed
                // for later tests on this thread.
                Thread.CurrentThread.CurrentCulture = culture;
            }
            Assert.InRange((DateTime)Rows("SELECT ExecutedDate FROM CommandsGRPS WHERE idCommandsGRPS = @v", id).Rows[0][0], DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow);
        }

        [Fact]
        public void ConnectorCalls_UpdateRowsAndQueueTheTerminalsCommands()
        {
            _db.Execute("INSERT INTO Devices (serialNumber) VALUES (@sn)", new SqlParameter("@sn", _sn));
            _db.Execute("INSERT INTO EmployeesGPRS (idDevices) VALUES (@sn)", new SqlParameter("@sn", _sn));
            _db.Execute("INSERT INTO RfidCards (idRfidCards, number) VALUES (@sn, '1')", new SqlParameter("@sn", _sn));

            // The call returns 0 here, yet updatedAt is set to the start of the next local day.
            Assert.Equal(0, _connector.updateLastUpdate(_sn));
            Assert.Equal(DateTime.Now.Date.AddDays(1), Rows("SELECT updatedAt FROM Devices WHERE serialNumber = @v", _sn).Rows[0][0]);
            Assert.Equal(0, _connector.deleteEmployeesGRPS(_sn));
            Assert.IsType<DateTime>(Rows("SELECT deletedAt FROM EmployeesGPRS WHERE idDevices = @v", _sn).Rows[0][0]);
            // The card is found by its card id; an unknown id changes nothing and gives 0.
            Assert.Equal(1, _connector.UpdateUserCard(_sn, "999"));
            Assert.Equal("999", Rows("SELECT number FROM RfidCards WHERE idRfidCards = @v", _sn).Rows[0][0]);
            Assert.Equal(0, _connector.UpdateUserCard("no-such-card", "1"));

            Assert.Equal(1, _connector.DelUserFromDevice("7", _sn));
            Assert.Equal(1, _connector.AddUserFPToDevice("7", "6", "1", "ABCD", _sn));
            Assert.Equal(1, _connector.DelUserFPFromDevice("7", "6", _sn));
            // All pending commands come in one reply, one per line and in the order queued;
            // searching for ':' from index 2 skips the "C:" prefix, so the text after the id is
            // kept.
            string[] commands = Get("getrequest").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(c => c.Substring(c.IndexOf(':', 2) + 1)).ToArray();
            // Size=4 matches the length of the template text "ABCD".
            Assert.Equal(new[] { "DATA DELETE USERINFO PIN=7", "DATA UPDATE FINGERTMP PIN=7\tFID=6\tSize=4\tValid=1\tTMP=ABCD", "DATA DELETE FINGERTMP PIN=7\tFID=6" }, commands);
        }

        [Fact]
        public void UnreachableDatabase_GivesTheFailureValues()
        {
            // A fresh free port has nothing listening, and the two-second connect timeout keeps
            // each failing call short.
            var down = new DataBaseConnector("Server=127.0.0.1," + DatabaseFixture.FreePort() + ";Database=Program;User Id=sa;Password=sa;Encrypt=false;Connect Timeout=2");
            Assert.False(down.VerifyConnection());
            // insertUser signals failure with the string "-1", getCommandsToExecute with null, and
            // every int-returning call below with -1.
            Assert.Equal("-1", down.insertUser("1", "Ana"));
            Assert.Null(down.getCommandsToExecute(_sn));
            Assert.Equal(new[] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 }, new[]
            {
                down.UpdateUserPassword("x", "1"), down.UpdateUserCard("x", "1"), down.InsertUserCard("x", "1"), down.UpdateCommand("1", "1", "0"),
                down.updateDeviceInformation(_sn, "127.0.0.1"), down.updateLastUpdate(_sn), down.deleteEmployeesGRPS(_sn), down.insertDataInDataBase("1", "2026-12-01 08:00:00", "0", "1", _sn),
                down.AddUserToDevice("1", "a", "0", "", "", "1", "0", _sn), down.DelUserFromDevice("1", _sn), down.AddUserFPToDevice("1", "0", "1", "AA", _sn), down.DelUserFPFromDevice("1", "0", _sn)
            });
        }
    }
}
