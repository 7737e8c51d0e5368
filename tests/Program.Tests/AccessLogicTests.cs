/*
 * Tests the door, sound, permission and helper logic of AccessLogic against the shared test
 * database. The constructor points the static database globals at the fixture's connection and
 * adds two relays for a per-instance device id. Each test then creates doors through AddDoor and
 * checks what the Doors, Sounds and CommonMethods calls read back or change. Rows are keyed by
 * that device id, so data left by other tests does not reach these assertions.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using AccessLogic;
using AccessLogic.AccessCore;
using AccessLogic.AccessDevices;
using AccessLogic.AccessEntities;
using DeviceConnections;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Classes in the same xUnit collection never run in parallel, which matters because the
    /// constructor writes static state that every class here reads.
    /// </summary>
    [Collection("database")]
    public class AccessLogicTests
    {
        private readonly DatabaseFixture _db;
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own device id and sees
        /// only the doors it created.
        /// </summary>
        private readonly string _device = "dev-" + Guid.NewGuid().ToString("N");

        public AccessLogicTests(DatabaseFixture db)
        {
            _db = db;
            // GlobalVars.activeDir and AccessTrack.DB are static and are set on every
            // construction, before any Doors or Sounds object is used.
            GlobalVars.activeDir = db.ConnectionString;
            AccessTrack.DB = new DataBase(GlobalVars.activeDir);
            // Relay r1, number 1, is passed to AddDoor as the open relay and r2, number 9, as the
            // deny relay; LoadDoor later reports that 9 as RelayDenyNumber.
            _db.Execute("INSERT INTO Relays (idRelay, idDevices, number, name) VALUES (@r1, @dev, 1, 'Open'), (@r2, @dev, 9, 'Deny')",
                new SqlParameter("@r1", _device + "-r1"), new SqlParameter("@r2", _device + "-r2"), new SqlParameter("@dev", _device));
        }

        /// <summary>
        /// Adds a door of type id "4" with release time 7 and movement type "2", asserts one row
        /// was written, and returns its id. Single throws if the device has two doors of that name,
        /// so each test uses distinct names.
        /// </summary>
        private string AddDoor(Doors doors, string name)
        {
            Assert.Equal(1, doors.AddDoor("4", "reader", _device + "-r1", _device, 7, "2", name, _device + "-r2"));
            return doors.GetAllDoors(_device).Rows.Cast<DataRow>().Single(r => (string)r["doorName"] == name)["idDoor"].ToString();
        }

        [Fact]
        public void Doors_AreAddedLoadedActivatedAndRemoved()
        {
            Doors doors = new Doors();
            string idDoor = AddDoor(doors, "Entrance");

            Doors loaded = new Doors();
            Assert.True(loaded.LoadDoor(idDoor));
            // The loaded values follow the AddDoor arguments: type id "4" resolves to type number
            // 4, the deny relay id resolves to relay number 9, and a new door is active.
            Assert.Equal(new object[] { idDoor, "4", 4, 9, _device, 7, true, "2", "Entrance" },
                new object[] { loaded.IdDoor, loaded.IdDoorType, loaded.DoorTypeNumber, loaded.RelayDenyNumber, loaded.IdDevices, loaded.ReleaseTime, loaded.Active, loaded.MovimentType, loaded.DoorName });
            Assert.Equal(DeviceConnection.DoorTypeKimaldi.BIDIRECCIONAL_WIEGAND_KEYBOARD, Doors.GetEnumDoorType(loaded.DoorTypeNumber));
            Assert.Equal(DeviceConnection.DoorTypeKimaldi.UNIDIRECCIONAL_FINGERPRINT_KEYBOARD, Doors.GetEnumDoorType(9));

            loaded.LoadAllDoorTypes();
            // The door type table holds exactly the numbers 1 to 6, in order.
            Assert.Equal(Enumerable.Range(1, 6), loaded.DtDoorTypes.Rows.Cast<DataRow>().Select(r => (int)r["number"]));
            Assert.Equal(6, loaded.GetNrDoorTypeById("6"));
            // An unknown type id does not throw; it falls back to number 1.
            Assert.Equal(1, loaded.GetNrDoorTypeById("no-such-type"));

            // Deactivation updates the one door of the device; the reload then shows Active false.
            Assert.Equal(1, doors.ActivateDoors(_device, false));
            loaded.LoadDoor(idDoor);
            Assert.False(loaded.Active);
            // After de-association GetAllDoors no longer lists the door, yet DelDoors for the same
            // device still deletes one row, and LoadDoor then returns false.
            Assert.Equal(1, doors.DeAssociateDeviceDoors(_device));
            Assert.Empty(doors.GetAllDoors(_device).Rows);
            Assert.Equal(1, doors.DelDoors(_device));
            Assert.False(new Doors().LoadDoor(idDoor));
        }

        [Fact]
        public void GetAllDoors_ListsTheB1DoorsOnlyUnderB1()
        {
            Doors doors = new Doors();
            string plain = AddDoor(doors, "Plain");
            string controlled = AddDoor(doors, "Controlled");
            // Control = 1 is set straight in the table, since AddDoor does not expose it.
            _db.Execute("UPDATE Doors SET Control = 1 WHERE idDoor = @id", new SqlParameter("@id", controlled));

            // With the default FilterType only the door with no control flag is listed; with B1
            // only the controlled door is.
            Assert.Equal(new[] { plain }, doors.GetAllDoors(_device).Rows.Cast<DataRow>().Select(r => r["idDoor"].ToString()));
            doors.FilterType = DevKind.Kinds.B1;
            Assert.Equal(new[] { controlled }, doors.GetAllDoors(_device).Rows.Cast<DataRow>().Select(r => r["idDoor"].ToString()));
        }

        [Fact]
        public void DoorPermissions_AddListAndRemoveEmployeesAndVisitors()
        {
            Doors doors = new Doors();
            string idDoor = AddDoor(doors, "Office");
            Assert.Equal(1, doors.AddEmployeeToDoor(idDoor, "emp-1"));
            Assert.Equal(1, doors.AddEmployeeToDoor(idDoor, "emp-2"));
            Assert.Equal(1, doors.AddVisitorToDoor("vis-1", idDoor));

            // Only the two employees appear; the visitor added to the same door is read through
            // GetVisitorsInDoor instead.
            Assert.Equal(new[] { "emp-1", "emp-2" }, doors.GetUsersInDoor(idDoor).Rows.Cast<DataRow>().Select(r => r["idEmployee"].ToString()));
            Assert.Equal(new[] { "emp-2" }, doors.GetEmployeesInDoors(idDoor, "emp-2").Rows.Cast<DataRow>().Select(r => r["idEmployee"].ToString()));
            Assert.Equal(idDoor, doors.GetEmployeeDoors("emp-1", _device).Rows[0]["idDoor"]);
            Assert.Equal("vis-1", doors.GetVisitorsInDoor(idDoor).Rows[0]["idVisitor"]);
            Assert.Equal(idDoor, doors.GetVisitorsDoors("vis-1").Rows[0]["idDoor"]);

            // The two-argument delete removes one employee from one door and leaves the other
            // employee.
            Assert.Equal(1, doors.DelUserInDoor("emp-1", idDoor));
            Assert.Equal(new[] { "emp-2" }, doors.GetUsersInDoor(idDoor).Rows.Cast<DataRow>().Select(r => r["idEmployee"].ToString()));
            Assert.Equal(1, doors.DelVisitorInDoor("vis-1", idDoor));
            // The visitor is added again so the one-argument DelVisitorInDoor, which takes no door
            // id, can be checked.
            doors.AddVisitorToDoor("vis-1", idDoor);
            Assert.Equal(1, doors.DelVisitorInDoor("vis-1"));
            Assert.Empty(doors.GetVisitorsInDoor(idDoor).Rows);
        }

        [Fact]
        public void LoadEmpDoorsAndLoadVisDoors_MarkTheAllowedAndTheOtherDoors()
        {
            Doors doors = new Doors();
            doors.InitializeThisClassVariables();
            string allowed = AddDoor(doors, "Allowed");
            string other = AddDoor(doors, "Other");
            doors.AddEmployeeToDoor(allowed, "emp-9");
            doors.AddVisitorToDoor("vis-9", other);

            // Every door of the device becomes a key, mapped to true where the person has
            // permission and false otherwise; the employee has only "Allowed" and the visitor only
            // "Other".
            doors.LoadEmpDoors("emp-9", _device);
            Assert.Equal(new Hashtable { { allowed, true }, { other, false } }, doors.ListEmpDoors);
            doors.LoadVisDoors("vis-9", _device);
            Assert.Equal(new Hashtable { { allowed, false }, { other, true } }, doors.ListVisDoors);
            // Each key of the table is set to whether it is one of the comma-separated ids: "12"
            // and "2" give true, and "1" gives false although it is part of "12", so the match is
            // on whole ids.
            Assert.Equal(new Hashtable { { "1", false }, { "12", true }, { "2", true } }, doors.GetDeviceDoors(new Hashtable { { "1", null }, { "12", null }, { "2", null } }, "12,2"));
        }

        [Fact]
        public void ParkingLotSensors_AreLoadedForTheDoor()
        {
            Doors doors = new Doors();
            doors.InitializeThisClassVariables();
            // IdDoor is set before LoadParkingLotDoorSensors, which reads the sensors of that
            // door.
            doors.IdDoor = AddDoor(doors, "Gate");
            _db.Execute("INSERT INTO ParkingLotSensorsDoors (idParkingLotSensors, idDoor) VALUES ('sensor-1', @d), ('sensor-2', @d), ('sensor-3', 'another-door')", new SqlParameter("@d", doors.IdDoor));

            doors.LoadParkingLotDoorSensors();
            // Only the two sensors tied to this door are listed; sensor-3 belongs to a different
            // door id.
            Assert.Equal(new[] { "sensor-1", "sensor-2" }, doors.ParkingLotDoorSensorsList);
        }

        [Fact]
        public void DoorSounds_AreLoadedListedAddedAndDeleted()
        {
            // The door's sound is written straight to Sounds and DoorSounds, then read back
            // through the Sounds class.
            string idDoor = AddDoor(new Doors(), "Hall");
            _db.Execute("INSERT INTO Sounds (idSounds, fileName) VALUES (@id, 'bell.wav')", new SqlParameter("@id", idDoor + "-s"));
            _db.Execute("INSERT INTO DoorSounds (idDoorSounds, idDoor, idSounds) VALUES (@id, @door, @sound)",
                new SqlParameter("@id", idDoor + "-ds"), new SqlParameter("@door", idDoor), new SqlParameter("@sound", idDoor + "-s"));

            Sounds sounds = new Sounds();
            // An unknown door gives false instead of throwing.
            Assert.False(sounds.LoadDoorSound("no-such-door"));
            Assert.True(sounds.LoadDoorSound(idDoor));
            Assert.Equal(new object[] { idDoor + "-ds", idDoor + "-s", "bell.wav", _device, "Hall" },
                new object[] { sounds.IdDoorSounds, sounds.IdSounds, sounds.FileName, sounds.IdDevices, sounds.Door.DoorName });
            Assert.Contains(sounds.GetAllDoorSoundsCollection(), s => s.IdDoorSounds == idDoor + "-ds" && s.FileName == "bell.wav");

            int bells = _db.Query("SELECT * FROM Sounds WHERE fileName = 'bell.wav'").Rows.Count;
            // The count is taken before AddSound because other tests may already hold rows with
            // this file name; AddSound must add exactly one.
            Assert.True(sounds.AddSound());
            Assert.Equal(bells + 1, _db.Query("SELECT * FROM Sounds WHERE fileName = 'bell.wav'").Rows.Count);
            // After DeleteSound the door no longer loads a sound and the Sounds row inserted above
            // is gone.
            sounds.DeleteSound();
            Assert.False(new Sounds().LoadDoorSound(idDoor));
            Assert.Empty(_db.Query("SELECT * FROM Sounds WHERE idSounds = @id", new SqlParameter("@id", idDoor + "-s")).Rows);
        }

        /// <summary>
        /// Each case gives the text AddUserPermissions puts into placeholder {0}, the extra tables,
        /// and {1}, the filter. An unknown table name leaves both empty.
        /// </summary>
        [Theory]
        [InlineData(Department.ASTABLE, "", " Departments.idDepartment IN ( 3,7 ) ")]
        [InlineData(Visitor.ASTABLE, ", VisitorsInDepartments as DepFilter", " DepFilter.idDepartment IN ( 3,7 ) AND  DepFilter.idVisitor = Visitors.idVisitor AND ")]
        [InlineData(Employee.ASTABLE, ", EmployeesInDepartments as DepFilter ", "DepFilter.idDepartment IN ( 3,7 ) AND  DepFilter.idEmployee = Employees.idEmployee AND ")]
        [InlineData(Door.ASTABLE, ", DevicesInDepartments as DepFilter, Devices", "DepFilter.idDepartment IN ( 3,7 ) AND  DepFilter.idDevice = Devices.idDevice AND  Devices.idDevice = Doors.idDevices AND ")]
        [InlineData(FingerPrint.ASTABLE, ", DevicesInDepartments as DepFilter, Devices, ModulesFPrintsEmployee,  Modules ", "DepFilter.idDepartment IN ( 3,7 ) AND  DepFilter.idDevice = Devices.idDevice AND  ModulesFPrintsEmployee.IdFinger = FINGERS.IdFinger  AND  ModulesFPrintsEmployee.idModule = Modules.idModule AND  Devices.idDevice = Modules.IdDevices AND ")]
        [InlineData(Software.ASTABLE, ", DevicesInDepartments as DepFilter", "DepFilter.idDepartment IN ( 3,7 ) AND  DepFilter.idDevice = Software.idDevice AND ")]
        [InlineData(Relay.ASTABLE, ", DevicesInDepartments as DepFilter", "DepFilter.idDepartment IN ( 3,7 ) AND  DepFilter.idDevice = Devices.idDevice AND ")]
        [InlineData(Schedules.ASTABLE, "", " Schedules.IdSchedule IN ( 3,7 ) AND ")]
        [InlineData(Moviments.Movements.ASTABLE, ", DevicesInDepartments as DepFilter", "DepFilter.idDepartment IN ( 3,7 ) AND  DepFilter.idDevice = Moviments.IdDevice AND ")]
        [InlineData(Devices.DEVICESASTABLE, ", DevicesInDepartments as DepFilter", "DepFilter.idDepartment IN ( 3,7 ) AND  DepFilter.idDevice = Devices.idDevice AND ")]
        [InlineData("Unknown", "", "")]
        public void AddUserPermissions_FiltersEachKindOfTable(string asTable, string tables, string filter)
        {
            // The two rows become the list "( 3,7 )"; for Schedules it filters IdSchedule rather
            // than a department.
            DataTable ids = new DataTable();
            ids.Columns.Add("IdModule");
            ids.Rows.Add("3");
            ids.Rows.Add("7");
            // Worked case Employee: {0} becomes ", EmployeesInDepartments as DepFilter " and {1}
            // becomes the department filter plus the join to Employees, each ending in "AND " so
            // the trailing 1=1 completes the clause.
            Assert.Equal("FROM X" + tables + " WHERE " + filter + "1=1", new CommonMethods().AddUserPermissions("FROM X{0} WHERE {1}1=1", ids, asTable));
        }

        [Fact]
        public void AddUserPermissions_WithNoIds_LeavesTheQueryUnfiltered()
        {
            DataTable noRows = new DataTable();
            noRows.Columns.Add("idRow");
            // An empty table and a null table both fill both placeholders with empty text.
            Assert.Equal("FROM X WHERE 1=1", new CommonMethods().AddUserPermissions("FROM X{0} WHERE {1}1=1", noRows, Employee.ASTABLE));
            Assert.Equal("FROM X WHERE 1=1", new CommonMethods().AddUserPermissions("FROM X{0} WHERE {1}1=1", null, Door.ASTABLE));
        }

        [Fact]
        public void WeekDays_CountFromMonday()
        {
            DateTime sunday = CommonMethods.GetWeekDayDate(DayOfWeek.Sunday);
            DateTime monday = CommonMethods.GetWeekDayDate(DayOfWeek.Monday);
            Assert.Equal(DayOfWeek.Sunday, sunday.DayOfWeek);
            Assert.Equal(DayOfWeek.Monday, monday.DayOfWeek);
            // Weeks start on Monday, so Sunday of the current week falls six days after its Monday
            // and today is 0 to 6 days after it.
            Assert.Equal(6, (sunday - monday).Days);
            Assert.InRange((DateTime.Now.Date - monday).Days, 0, 6);
            // A Sunday at 10:00 maps to the Monday six days earlier, still at 10:00, so the time
            // of day is kept.
            Assert.Equal(new DateTime(2026, 12, 7, 10, 0, 0), CommonMethods.GetFirstWeekDayDate(new DateTime(2026, 12, 13, 10, 0, 0)));
        }

        [Fact]
        public void Conversions_FallBackAndMapFingerNumbers()
        {
            Assert.Equal(12, CommonMethods.ConvertToInt32("12", -1));
            Assert.Equal(-1, CommonMethods.ConvertToInt32("twelve", -1));
            // "99999999999" is larger than Int32.MaxValue, so it gets the fallback just as a
            // non-number does.
            Assert.Equal(-1, CommonMethods.ConvertToInt32("99999999999", -1));
            Assert.Equal(new[] { 1, 2, 1, 2, 3 }, new[] { 1, 65537, 5, 65541, 3 }.Select(CommonMethods.ConvertDeviceToLanvotixNumber));
            // The reverse mapping turns 2 back into 65537 and leaves 1 and 3 as they are.
            Assert.Equal(new[] { 1, 65537, 3 }, new[] { 1, 2, 3 }.Select(CommonMethods.ConvertLanvotixToDeviceNumber));
        }

        [Fact]
        public void TableFilters_SelectTheMatchingRows()
        {
            DataTable devices = new DataTable();
            devices.Columns.Add("idDevice");
            devices.Columns.Add("Display");
            devices.Rows.Add("1", "Doors");
            devices.Rows.Add("2", "USB Reader");
            devices.Rows.Add("3", "CX4 Mifare");

            // The exclude filter removes the "USB Reader" row; the result is sorted here because
            // this overload takes no sort column.
            Assert.Equal(new[] { "CX4 Mifare", "Doors" }, CommonMethods.FilterTable(devices, CommonMethods.GetExcludeUSBDevicesFilterString("Display")).Rows.Cast<DataRow>().Select(r => r["Display"]).OrderBy(d => d));
            // The third argument sorts the filtered rows by Display.
            Assert.Equal(new[] { "CX4 Mifare", "Doors" }, CommonMethods.FilterTable(devices, "idDevice <> '2'", "Display").Rows.Cast<DataRow>().Select(r => r["Display"]));
            Assert.Equal("USB Reader", CommonMethods.GetDeviceTypeFromLookUpEdit(devices, "2"));
            // An id with quote characters matches no row and yields an empty string rather than a
            // row's Display.
            Assert.Equal("", CommonMethods.GetDeviceTypeFromLookUpEdit(devices, "x' OR '1'='1"));
        }
    }
}
