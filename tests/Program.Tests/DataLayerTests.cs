/*
 * Tests the task, employee parameter and warning document queries of DataLayer on the shared test
 * database. The helpers write rows straight into the tables with fresh GUID ids, and each test
 * then calls a DataLayer method and reads the effect back through the fixture. Ids, creators and
 * document ids are unique per test, so rows from other tests do not match the filters.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Shares the database collection, so these tests never run in parallel with the other classes
    /// that use the fixture.
    /// </summary>
    [Collection("database")]
    public class DataLayerTests
    {
        private readonly DatabaseFixture _db;
        private readonly DataLayer.DataLayer _dataLayer;

        public DataLayerTests(DatabaseFixture db)
        {
            _db = db;
            _dataLayer = new DataLayer.DataLayer(db.ConnectionString);
        }

        private string AddTask(DateTime createdAt)
        {
            string id = Guid.NewGuid().ToString();
            _db.Execute("INSERT INTO TaskManagement (idTaskManagement, name, active, createdAt) VALUES (@id, 'task', 1, @createdAt)",
                new SqlParameter("@id", id), new SqlParameter("@createdAt", createdAt));
            return id;
        }

        /// <summary>
        /// All work starts at the same fixed time; a running row has a null endDate and a finished
        /// one ends four hours later. A null employee or machine becomes DBNull.
        /// </summary>
        private void AddWork(string idTask, string idEmployees, string idMachines, double hours, string createdBy, bool running)
        {
            _db.Execute("INSERT INTO TaskManagementEmployees (idTaskManagementEmployees, idTaskManagement, idEmployees, idMachines, startDate, endDate, hours, createdBy) VALUES (@id, @task, @emp, @mac, '2026-03-01 08:00:00', @end, @hours, @by)",
                new SqlParameter("@id", Guid.NewGuid().ToString()), new SqlParameter("@task", idTask),
                new SqlParameter("@emp", (object)idEmployees ?? DBNull.Value), new SqlParameter("@mac", (object)idMachines ?? DBNull.Value),
                new SqlParameter("@end", running ? (object)DBNull.Value : "2026-03-01 12:00:00"), new SqlParameter("@hours", hours), new SqlParameter("@by", createdBy));
        }

        private string AddWarning(string idWarningsDocuments, string idEmployees)
        {
            string id = Guid.NewGuid().ToString();
            _db.Execute("INSERT INTO WarningsDocumentsEmployees (idWarningsDocumentsEmployees, idWarningsDocuments, idEmployees, downloaded, readed) VALUES (@id, @doc, @emp, 0, 0)",
                new SqlParameter("@id", id), new SqlParameter("@doc", idWarningsDocuments), new SqlParameter("@emp", idEmployees));
            return id;
        }

        [Fact]
        public void TaskManagement_RenamesListsRunningWorkAndSumsHours()
        {
            // Four work rows: emp-a finished 2.5 h and running 1.5 h, machine-1 running 3 h, all
            // by boss, and emp-b running 4 h by another creator.
            string task = AddTask(new DateTime(2026, 3, 1, 8, 0, 0));
            string boss = Guid.NewGuid().ToString();
            AddWork(task, "emp-a", null, 2.5, boss, false);
            AddWork(task, "emp-a", null, 1.5, boss, true);
            AddWork(task, null, "machine-1", 3, boss, true);
            AddWork(task, "emp-b", null, 4, "someone-else", true);

            // The rename also records the given user in updatedBy.
            Assert.Equal(1, _dataLayer.UpdateTaskManagementName(task, "Painting", boss));
            DataRow row = _db.Query("SELECT name, updatedBy FROM TaskManagement WHERE idTaskManagement = @id", new SqlParameter("@id", task)).Rows[0];
            Assert.Equal("Painting", row["name"]);
            Assert.Equal(boss, row["updatedBy"]);

            // Only running rows created by boss come back: the running emp-a row and machine-1.
            // emp-b has another creator, and a second emp-a entry would mean the finished row was
            // included.
            DataTable running = _dataLayer.GetEmployeesOrMachinesRunningByEmployeeToClose(boss);
            Assert.Equal(new[] { "emp-a", "machine-1" }, running.Rows.Cast<DataRow>().Select(r => r["idEmployees"] is DBNull ? r["idMachines"].ToString() : r["idEmployees"].ToString()).OrderBy(s => s));

            // Hours are summed per employee whether running or not: emp-a gives 2.5 + 1.5 = 4 and
            // emp-b 4, and the machine row has no employee and is left out.
            DataTable hours = _dataLayer.GetTaskEmployeesHours(task);
            Assert.Equal(new[] { "emp-a:4", "emp-b:4" }, hours.Rows.Cast<DataRow>().Select(r => r["idEmployees"] + ":" + Convert.ToDouble(r["hours"])));
        }

        [Fact]
        public void UpdateTaskManagementActiveByCreatedAt_ChangesOnlyTheTasksOfThatDay()
        {
            string early = AddTask(new DateTime(2025, 5, 10, 0, 0, 0));
            string late = AddTask(new DateTime(2025, 5, 10, 23, 59, 0));
            string nextDay = AddTask(new DateTime(2025, 5, 11, 0, 0, 0));

            // Only the calendar day of the argument counts, not its time: 00:00 and 23:59 of that
            // day match, the next midnight does not, so 2 rows change.
            Assert.Equal(2, _dataLayer.UpdateTaskManagementActiveByCreatedAt(false, new DateTime(2025, 5, 10, 15, 30, 0)));
            Func<string, bool> active = id => (bool)_db.Query("SELECT active FROM TaskManagement WHERE idTaskManagement = @id", new SqlParameter("@id", id)).Rows[0][0];
            Assert.False(active(early));
            Assert.False(active(late));
            Assert.True(active(nextDay));
        }

        [Fact]
        public void UpdateEmployeeParameter_AddsThenChangesTheValue()
        {
            string emp = Guid.NewGuid().ToString();
            // The first call inserts and the second updates the same employee and key, both
            // reporting one row, and one row is left with the newer value.
            Assert.Equal(1, _dataLayer.UpdateEmployeeParameter(emp, "language", "pt_PT"));
            Assert.Equal(1, _dataLayer.UpdateEmployeeParameter(emp, "language", "en_GB"));
            DataTable values = _db.Query("SELECT value FROM EmployeesParameters WHERE idEmployees = @id", new SqlParameter("@id", emp));
            Assert.Equal("en_GB", Assert.Single(values.Rows.Cast<DataRow>())["value"]);
        }

        [Fact]
        public void WarningDocuments_AreMarkedAndListed()
        {
            string doc = Guid.NewGuid().ToString();
            string id = AddWarning(doc, "emp-w");
            AddWarning(doc, "emp-x");

            // Each mark sets one flag on the row with this id; the row of emp-x under the same
            // document stays unread.
            Assert.Equal(1, _dataLayer.UpdateWarningsDocumentsEmployeesDownload(id));
            Assert.Equal(1, _dataLayer.UpdateWarningsDocumentsEmployeesReaded(id));
            DataRow row = Assert.Single(_dataLayer.GetWarningsDocumentsEmployees(doc, "emp-w").Rows.Cast<DataRow>());
            Assert.True((bool)row["downloaded"]);
            Assert.True((bool)row["readed"]);
            Assert.False((bool)_dataLayer.GetWarningsDocumentsEmployees(doc, "emp-x").Rows[0]["readed"]);
        }

        [Fact]
        public void WarningMarks_OnAnUnknownId_GiveZero()
        {
            // An id with no row changes nothing and returns 0 instead of throwing.
            Assert.Equal(0, _dataLayer.UpdateWarningsDocumentsEmployeesDownload("no-such-id"));
            Assert.Equal(0, _dataLayer.UpdateWarningsDocumentsEmployeesReaded("no-such-id"));
        }

        [Fact]
        public void GetWarningsDocumentsEmployeesByWarnings_TakesOneOrSeveralIds()
        {
            string first = Guid.NewGuid().ToString(), second = Guid.NewGuid().ToString();
            AddWarning(first, "emp-1");
            AddWarning(second, "emp-2");
            AddWarning(Guid.NewGuid().ToString(), "emp-3");

            Assert.Equal(new[] { "emp-1" }, _dataLayer.GetWarningsDocumentsEmployeesByWarnings(first).Rows.Cast<DataRow>().Select(r => r["idEmployees"].ToString()));
            // The argument may be a comma-separated list of document ids; two ids give both
            // employees and the third document is not matched.
            Assert.Equal(new[] { "emp-1", "emp-2" }, _dataLayer.GetWarningsDocumentsEmployeesByWarnings(first + "," + second).Rows.Cast<DataRow>().Select(r => r["idEmployees"].ToString()).OrderBy(s => s));
        }
    }
}
