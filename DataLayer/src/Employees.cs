/*
 * Keeps one named value per employee in EmployeesParameters and writes it as update-or-insert.
 * UpdateEmployeeParameter first tries an UPDATE keyed on employee and parameter name, and runs an
 * INSERT only when that matched no row. Both statements share one connection, and each gets its
 * parameters from Parameters.
 */
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
using DataLayer;

namespace TimeWatchNew
{
    /// <summary>
    /// The employees' own parameters (EmployeesParameters), one value per employee and name.
    /// </summary>
    public class Employees
    {
        private string connectionString;

        public Employees(string connString)
        {
            connectionString = connString;
        }

        /// <summary>
        /// Sets the value of the employee's parameter, adding the parameter when the employee has
        /// none of that name. Returns the affected-row count.
        /// </summary>
        public int UpdateEmployeeParameter(string idEmployees, string parameterName, string value)
        {
            // Both statements are built before either runs, so they carry timestamps from two
            // separate clock reads.
            string strSql = string.Format("UPDATE EmployeesParameters SET value = @value, updatedAt = '{0}' WHERE idEmployees = @idEmployees AND parameterName = @parameterName ", CommonDBMethods.DateTimeNowToString());
            string strSql2 = string.Format("INSERT INTO EmployeesParameters (idEmployees, parameterName, value, updatedAt) VALUES (@idEmployees, @parameterName, @value, '{0}') ", CommonDBMethods.DateTimeNowToString());

            using (SqlConnection con = new SqlConnection(connectionString))
            {
                int result = SqlHelper.ExecuteNonQuery(con, CommandType.Text, strSql, Parameters(idEmployees, parameterName, value));
                // Zero matched rows means the employee has no parameter of that name yet. For
                // example, a first save inserts the row and returns 1.
                if (result == 0)
                {
                    result = SqlHelper.ExecuteNonQuery(con, CommandType.Text, strSql2, Parameters(idEmployees, parameterName, value));
                }
                return result;
            }
        }

        /// <summary>
        /// Null arguments are sent as empty strings, never as null.
        /// </summary>
        private static SqlParameter[] Parameters(string idEmployees, string parameterName, string value)
        {
            return new SqlParameter[]
            {
                new SqlParameter("@idEmployees", idEmployees ?? ""),
                new SqlParameter("@parameterName", parameterName ?? ""),
                new SqlParameter("@value", value ?? "")
            };
        }
    }
}
