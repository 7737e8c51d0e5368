/*
 * Writes the rows of Doors, Sounds, DoorSounds, EmployeeDoors and VisitorDoors. Every public
 * method builds one parameterized statement and hands it to Execute, which puts schemaName in
 * place of {0} and runs the statement as a non-query on a new SqlConnection. The two fields are
 * set once by the constructor and only read afterwards. Null id arguments are bound as empty
 * strings, so the WHERE clauses compare with '' rather than with NULL. The createdAt, updatedAt
 * and deletedAt times come from CommonDBMethods.DateTimeNowToString and go into the statement text
 * as quoted literals.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
using DataLayer;

namespace AccessLogic.AccessCore
{
    /// <summary>
    /// The writes of Doors and Sounds. Each returns the affected-row count, or the new id.
    /// </summary>
    public interface IDataLayerExecute
    {
        /// <summary>
        /// Returns the new Sounds row's id rather than an affected-row count.
        /// </summary>
        string AddSound(string fileName);
        int DelDoorSound(string idDoorSounds);
        int DelSound(string idSounds);
        /// <summary>
        /// idDevices selects every door of a device, not a single door; the same holds for
        /// ActivateDoors and DeAssociateDeviceDoors.
        /// </summary>
        int DelDoors(string idDevices);
        int ActivateDoors(string idDevices, bool active);
        int DeAssociateDeviceDoors(string idDevices);
        int AddDoor(string idDoorType, string idReader, string idRelay, string idDevices, int releaseTime, string idDoorMovimentType, string doorName, string idRelayDeny);
        int AddEmployeeToDoor(string idDoor, string idEmployee);
        int DelUserInDoor(string idEmployee, string idDoor);
        int AddVisitorToDoor(string idVisitor, string idDoor);
        int DelVisitorInDoor(string idVisitor, string idDoor);
        /// <summary>
        /// This overload has no idDoor, so it removes the visitor from every door at once.
        /// </summary>
        int DelVisitorInDoor(string idVisitor);
    }

    /// <summary>
    /// Runs the writes on the database of connectionString, in the tables of schemaName. Each
    /// method opens and disposes its own SqlConnection.
    /// </summary>
    public class DataLayerExecute : IDataLayerExecute
    {
        /// <summary>
        /// Each call to Execute opens a new connection with this connection string.
        /// </summary>
        private string connectionString;
        private string schemaName;

        /// <summary>
        /// activeDir is used as a connection string. schemaName replaces {0} in each statement: for
        /// example, "dbo" from DataBaseSchema.SchemaName turns [{0}].[Sounds] into [dbo].[Sounds].
        /// </summary>
        public DataLayerExecute(string activeDir, string schemaName)
        {
            connectionString = activeDir;
            this.schemaName = schemaName;
        }

        /// <summary>
        /// {0} in strSql stands for the schema.
        /// </summary>
        private int Execute(string strSql, params SqlParameter[] commandParameters)
        {
            // The using block disposes the connection when ExecuteNonQuery returns or throws.
            using (SqlConnection con = new SqlConnection(connectionString))
            {
                // string.Format runs over the whole statement, so any literal brace in strSql
                // other than {0} would have to be doubled. The parameters are bound separately and
                // are never formatted into the text.
                return SqlHelper.ExecuteNonQuery(con, CommandType.Text, string.Format(strSql, schemaName), commandParameters);
            }
        }

        public string AddSound(string fileName)
        {
            // The id is made here, before the insert, because the statement does not return it;
            // the row count from Execute is discarded.
            string idSounds = Guid.NewGuid().ToString();
            // Unlike the other methods, a null fileName is stored as NULL rather than as an empty
            // string.
            Execute("INSERT INTO [{0}].[Sounds] (idSounds, fileName) VALUES (@idSounds, @fileName)",
                new SqlParameter("@idSounds", idSounds),
                new SqlParameter("@fileName", (object)fileName ?? DBNull.Value));
            return idSounds;
        }

        public int DelDoorSound(string idDoorSounds)
        {
            return Execute("DELETE FROM [{0}].[DoorSounds] WHERE idDoorSounds = @idDoorSounds", new SqlParameter("@idDoorSounds", idDoorSounds ?? ""));
        }

        public int DelSound(string idSounds)
        {
            return Execute("DELETE FROM [{0}].[Sounds] WHERE idSounds = @idSounds", new SqlParameter("@idSounds", idSounds ?? ""));
        }

        public int DelDoors(string idDevices)
        {
            // Removes the rows outright, whereas DeAssociateDeviceDoors only stamps deletedAt;
            // both select the doors by device.
            return Execute("DELETE FROM [{0}].[Doors] WHERE idDevices = @idDevices", new SqlParameter("@idDevices", idDevices ?? ""));
        }

        public int ActivateDoors(string idDevices, bool active)
        {
            // The timestamp is joined into the text before Execute formats it, and it has no
            // braces, so string.Format leaves it as it is. There is no deletedAt condition, so
            // doors already marked deleted are updated too.
            return Execute("UPDATE [{0}].[Doors] SET active = @active, updatedAt = '" + CommonDBMethods.DateTimeNowToString() + "' WHERE idDevices = @idDevices",
                new SqlParameter("@active", active),
                new SqlParameter("@idDevices", idDevices ?? ""));
        }

        /// <summary>
        /// The doors stay, marked as deleted, so they are no longer the device's doors.
        /// </summary>
        public int DeAssociateDeviceDoors(string idDevices)
        {
            // The deletedAt IS NULL condition keeps earlier deletion times. Calling this twice for
            // the same device stamps only doors not yet marked, so the second call returns 0.
            return Execute("UPDATE [{0}].[Doors] SET deletedAt = '" + CommonDBMethods.DateTimeNowToString() + "' WHERE idDevices = @idDevices AND deletedAt IS NULL",
                new SqlParameter("@idDevices", idDevices ?? ""));
        }

        /// <summary>
        /// A new door is active.
        /// </summary>
        public int AddDoor(string idDoorType, string idReader, string idRelay, string idDevices, int releaseTime, string idDoorMovimentType, string doorName, string idRelayDeny)
        {
            // idDoor is a new GUID made on each call and not returned; the caller gets only the
            // row count. active is the literal 1 in the statement.
            return Execute("INSERT INTO [{0}].[Doors] (idDoor, idDoorType, idReader, idRelay, idDevices, releaseTime, active, idDoorMovimentType, doorName, idRelayDeny, createdAt) " +
                           "VALUES (@idDoor, @idDoorType, @idReader, @idRelay, @idDevices, @releaseTime, 1, @idDoorMovimentType, @doorName, @idRelayDeny, '" + CommonDBMethods.DateTimeNowToString() + "')",
                new SqlParameter("@idDoor", Guid.NewGuid().ToString()),
                new SqlParameter("@idDoorType", idDoorType ?? ""),
                new SqlParameter("@idReader", idReader ?? ""),
                new SqlParameter("@idRelay", idRelay ?? ""),
                new SqlParameter("@idDevices", idDevices ?? ""),
                new SqlParameter("@releaseTime", releaseTime),
                new SqlParameter("@idDoorMovimentType", idDoorMovimentType ?? ""),
                new SqlParameter("@doorName", doorName ?? ""),
                new SqlParameter("@idRelayDeny", idRelayDeny ?? ""));
        }

        public int AddEmployeeToDoor(string idDoor, string idEmployee)
        {
            // Nothing here checks for an existing pair, so a second call with the same employee
            // and door tries to insert the pair again.
            return Execute("INSERT INTO [{0}].[EmployeeDoors] (idEmployee, idDoor) VALUES (@idEmployee, @idDoor)",
                new SqlParameter("@idEmployee", idEmployee ?? ""),
                new SqlParameter("@idDoor", idDoor ?? ""));
        }

        public int DelUserInDoor(string idEmployee, string idDoor)
        {
            // Removes only this one employee and door pair; returns 0 when that pair does not
            // exist.
            return Execute("DELETE FROM [{0}].[EmployeeDoors] WHERE idEmployee = @idEmployee AND idDoor = @idDoor",
                new SqlParameter("@idEmployee", idEmployee ?? ""),
                new SqlParameter("@idDoor", idDoor ?? ""));
        }

        public int AddVisitorToDoor(string idVisitor, string idDoor)
        {
            return Execute("INSERT INTO [{0}].[VisitorDoors] (idVisitor, idDoor) VALUES (@idVisitor, @idDoor)",
                new SqlParameter("@idVisitor", idVisitor ?? ""),
                new SqlParameter("@idDoor", idDoor ?? ""));
        }

        public int DelVisitorInDoor(string idVisitor, string idDoor)
        {
            // Removes only this visitor and door pair; returns 0 when that pair does not exist.
            return Execute("DELETE FROM [{0}].[VisitorDoors] WHERE idVisitor = @idVisitor AND idDoor = @idDoor",
                new SqlParameter("@idVisitor", idVisitor ?? ""),
                new SqlParameter("@idDoor", idDoor ?? ""));
        }

        public int DelVisitorInDoor(string idVisitor)
        {
            // Returns the number of door permissions removed for the visitor, which is 0 when the
            // visitor had none.
            return Execute("DELETE FROM [{0}].[VisitorDoors] WHERE idVisitor = @idVisitor", new SqlParameter("@idVisitor", idVisitor ?? ""));
        }
    }
}
