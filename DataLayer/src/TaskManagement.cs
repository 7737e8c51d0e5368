using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
using DataLayer;

namespace TimeWatchNew
{
    /// <summary>
    /// Tasks (TaskManagement) and the employees or machines working on them
    /// (TaskManagementEmployees). Each method opens and disposes its own SqlConnection.
    /// </summary>
    public class TaskManagement
    {
        private string connectionString;

        public TaskManagement(string connString)
        {
            connectionString = connString;
        }

        /// <summary>
        /// Renames a task and records who changed it. Returns the affected-row count.
        /// </summary>
        public int UpdateTaskManagementName(string idTaskManagement, string name, string idEmployees)
        {
            string strSql = string.Format("UPDATE TaskManagement SET name = @name, updatedBy = @idEmployees, updatedAt = '{0}' WHERE idTaskManagement = @idTaskManagement ", CommonDBMethods.DateTimeNowToString());

            using (SqlConnection con = new SqlConnection(connectionString))
            {
                return SqlHelper.ExecuteNonQuery(con, CommandType.Text, strSql,
                    new SqlParameter("@name", name ?? ""),
                    new SqlParameter("@idEmployees", idEmployees ?? ""),
                    new SqlParameter("@idTaskManagement", idTaskManagement ?? ""));
            }
        }

        /// <summary>
        /// The employees or machines that this employee started on a task and that are still
        /// running (no endDate), so they can be closed together.
        /// </summary>
        public DataTable GetEmployeesOrMachinesRunningByEmployeeToClose(string idEmployees)
        {
            string strSql = "SELECT * FROM TaskManagementEmployees WHERE createdBy = @idEmployees AND endDate IS NULL ORDER BY startDate ASC";

            using (SqlConnection con = new SqlConnection(connectionString))
            {
                return SqlHelper.ExecuteDataset(con, CommandType.Text, strSql, new SqlParameter("@idEmployees", idEmployees ?? "")).Tables[0];
            }
        }

        /// <summary>
        /// Sets the active flag of every task created on the day of date. Returns the
        /// affected-row count.
        /// </summary>
        public int UpdateTaskManagementActiveByCreatedAt(bool active, DateTime date)
        {
            string strSql = string.Format("UPDATE TaskManagement SET active = @active, updatedAt = '{0}' WHERE createdAt >= @dayStart AND createdAt < @dayEnd ", CommonDBMethods.DateTimeNowToString());

            using (SqlConnection con = new SqlConnection(connectionString))
            {
                return SqlHelper.ExecuteNonQuery(con, CommandType.Text, strSql,
                    new SqlParameter("@active", active),
                    new SqlParameter("@dayStart", date.Date),
                    new SqlParameter("@dayEnd", date.Date.AddDays(1)));
            }
        }

        /// <summary>
        /// The hours each employee worked on the task, one row per employee.
        /// </summary>
        public DataTable GetTaskEmployeesHours(string idTaskManagement)
        {
            string strSql = "SELECT idEmployees, SUM(hours) AS hours FROM TaskManagementEmployees WHERE idTaskManagement = @idTaskManagement AND idEmployees IS NOT NULL GROUP BY idEmployees ORDER BY idEmployees";

            using (SqlConnection con = new SqlConnection(connectionString))
            {
                return SqlHelper.ExecuteDataset(con, CommandType.Text, strSql, new SqlParameter("@idTaskManagement", idTaskManagement ?? "")).Tables[0];
            }
        }
    }
}
