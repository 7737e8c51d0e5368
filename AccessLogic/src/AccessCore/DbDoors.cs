using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
using AccessLogic.AccessDevices;

namespace AccessLogic.AccessCore
{
    /// <summary>
    /// The doors a person may use on a device.
    /// </summary>
    public static class DbDoors
    {
        /// <summary>
        /// The ids of the device's doors that the employee may use, separated by commas.
        /// </summary>
        public static string GetDeviceDoors(string activeDir, string idEmployee, string idDevices, DataBase db)
        {
            return GetDoors(activeDir, "SELECT P.idDoor FROM [{0}].[EmployeeDoors] AS P INNER JOIN [{0}].[Doors] AS D ON D.idDoor = P.idDoor WHERE P.idEmployee = @id AND D.idDevices = @idDevices", idEmployee, idDevices, db);
        }

        /// <summary>
        /// The ids of the device's doors that the visitor may use, separated by commas.
        /// </summary>
        public static string GetVisitorDoors(string activeDir, string idVisitor, string idDevices, DataBase db)
        {
            return GetDoors(activeDir, "SELECT P.idDoor FROM [{0}].[VisitorDoors] AS P INNER JOIN [{0}].[Doors] AS D ON D.idDoor = P.idDoor WHERE P.idVisitor = @id AND D.idDevices = @idDevices", idVisitor, idDevices, db);
        }

        private static string GetDoors(string activeDir, string strSql, string id, string idDevices, DataBase db)
        {
            var doors = new List<string>();
            using (SqlConnection con = new SqlConnection(activeDir))
            {
                DataSet ds = SqlHelper.ExecuteDataset(con, CommandType.Text, string.Format(strSql, db.Schema.SchemaName),
                    new SqlParameter("@id", id ?? ""),
                    new SqlParameter("@idDevices", idDevices ?? ""));
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    doors.Add(dr[0].ToString());
                }
            }
            return string.Join(",", doors);
        }
    }

    /// <summary>
    /// The sensors that a door uses.
    /// </summary>
    public class MovDoors
    {
        private DataBase db;

        public MovDoors(DataBase db)
        {
            this.db = db;
        }

        /// <summary>
        /// Adds the ids of the door's parking-lot sensors to sensors.
        /// </summary>
        public void GetDoorSensors(string idDoor, ref ParkingLotSensorsCollection sensors)
        {
            DataTable dt = db.ExecuteInTransactionReturnDataTable("SELECT idParkingLotSensors FROM ParkingLotSensorsDoors WHERE idDoor = @idDoor ORDER BY idParkingLotSensors",
                new SqlParameter("@idDoor", idDoor ?? "")).Tables[0];
            foreach (DataRow dr in dt.Rows)
            {
                sensors.Add(dr[0].ToString());
            }
        }
    }

    public static class DataLayerHelper
    {
        /// <summary>
        /// " AND column = 'value'", with quotes in the value doubled; nothing for an empty value.
        /// </summary>
        public static string AppendSQLAndString(string value, string column)
        {
            if (string.IsNullOrEmpty(value))
            {
                return "";
            }
            return " AND " + column + "= '" + value.Replace("'", "''") + "' ";
        }
    }
}
