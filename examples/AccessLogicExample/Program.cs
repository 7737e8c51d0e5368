/*
 * Works through the access-control library on one SQL Server database. Some rows (two relays, a
 * sound and its door link) are inserted directly with SqlHelper, and the rest go through Doors,
 * Sounds and CommonMethods. The relays are inserted before AddDoor gets their ids, and the sound
 * rows only once idDoor is known. The random device id gives each run new device and relay ids.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using AccessLogic;
using AccessLogic.AccessCore;
using AccessLogic.AccessDevices;
using AccessLogic.AccessEntities;
using Microsoft.ApplicationBlocks.Data;

/// <summary>
/// Points the access-control library at the database given on the command line, then runs a door
/// with its permissions, a door sound and AddUserPermissions, printing what they give.
/// </summary>
public static class AccessLogicExample
{
    public static void Main(string[] args)
    {
        // The same string serves as GlobalVars.activeDir and, below, as the SqlConnection
        // connection string, so it must be a connection string; with no argument, args[0] throws
        // IndexOutOfRangeException.
        GlobalVars.activeDir = args[0];
        AccessTrack.DB = new DataBase(GlobalVars.activeDir);
        // Guid format N is 32 hex digits without hyphens, so the id looks like device-1a2b3c4d and
        // its relays like device-1a2b3c4d-r1 and -r2.
        string idDevices = "device-" + Guid.NewGuid().ToString("N").Substring(0, 8);

        // The device's relays, which no call of the library adds.
        using (SqlConnection con = new SqlConnection(GlobalVars.activeDir))
        {
            SqlHelper.ExecuteNonQuery(con, CommandType.Text, "INSERT INTO Relays (idRelay, idDevices, number, name) VALUES (@id1, @dev, 1, 'Open'), (@id2, @dev, 2, 'Deny')",
                new SqlParameter("@id1", idDevices + "-r1"), new SqlParameter("@id2", idDevices + "-r2"), new SqlParameter("@dev", idDevices));
        }

        Doors doors = new Doors();
        doors.InitializeThisClassVariables();
        doors.AddDoor("3", "reader-1", idDevices + "-r1", idDevices, 5, "1", "Main entrance", idDevices + "-r2");
        doors.AddDoor("5", "reader-2", idDevices + "-r1", idDevices, 3, "2", "Garage", idDevices + "-r2");
        DataTable deviceDoors = doors.GetAllDoors(idDevices);
        // Rows[0] is whichever of the device's doors the table lists first, not necessarily Main
        // entrance; an empty table makes it throw IndexOutOfRangeException.
        string idDoor = deviceDoors.Rows[0]["idDoor"].ToString();

        doors.LoadDoor(idDoor);
        Console.WriteLine("Door '{0}': type number {1} ({2}), deny relay {3}, release time {4}, active {5}",
            doors.DoorName, doors.DoorTypeNumber, Doors.GetEnumDoorType(doors.DoorTypeNumber), doors.RelayDenyNumber, doors.ReleaseTime, doors.Active);

        // The argument order differs: the door comes first for an employee but second for a
        // visitor.
        doors.AddEmployeeToDoor(idDoor, "emp-1");
        doors.AddVisitorToDoor("visitor-1", idDoor);
        doors.LoadEmpDoors("emp-1", idDevices);
        foreach (DictionaryEntry door in doors.ListEmpDoors)
        {
            Console.WriteLine("emp-1 may use door {0}: {1}", door.Key, door.Value);
        }
        Console.WriteLine("Users of the door: " + doors.GetUsersInDoor(idDoor).Rows.Count + ", visitors: " + doors.GetVisitorsInDoor(idDoor).Rows.Count);

        using (SqlConnection con = new SqlConnection(GlobalVars.activeDir))
        {
            SqlHelper.ExecuteNonQuery(con, CommandType.Text, "INSERT INTO Sounds (idSounds, fileName) VALUES (@id, 'bell.wav')", new SqlParameter("@id", idDoor + "-s"));
            SqlHelper.ExecuteNonQuery(con, CommandType.Text, "INSERT INTO DoorSounds (idDoorSounds, idDoor, idSounds) VALUES (@id, @door, @sound)",
                new SqlParameter("@id", idDoor + "-ds"), new SqlParameter("@door", idDoor), new SqlParameter("@sound", idDoor + "-s"));
        }
        Sounds sounds = new Sounds();
        sounds.LoadDoorSound(idDoor);
        Console.WriteLine("Door sound: {0} on door '{1}' of device {2}", sounds.FileName, sounds.Door.DoorName, sounds.IdDevices);

        DataTable departments = new DataTable();
        departments.Columns.Add("idRow");
        departments.Rows.Add("3");
        departments.Rows.Add("7");
        // The query is a format string with placeholders {0} after FROM Doors and {1} after WHERE;
        // the result is only printed, never run.
        Console.WriteLine("Filtered query: " + new CommonMethods().AddUserPermissions("SELECT Doors.* FROM Doors {0} WHERE {1} Doors.active = 1", departments, Door.ASTABLE));
    }
}
