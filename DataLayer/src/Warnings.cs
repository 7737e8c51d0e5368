/*
 * Reads the rows of WarningsDocumentsEmployees and marks them as downloaded or read. Each method
 * runs one statement on a new SqlConnection, built from the connection string given to the
 * constructor. The two update methods share Mark, which sets one flag column to 1 and stamps
 * updatedAt. The reads return the first table of the dataset.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
using DataLayer;

namespace TimeWatchNew
{
    /// <summary>
    /// The warning documents sent to each employee (WarningsDocumentsEmployees), with the marks
    /// for downloaded and read.
    /// </summary>
    public class Warnings
    {
        private string connectionString;

        public Warnings(string connString)
        {
            connectionString = connString;
        }

        /// <summary>
        /// Returns the affected-row count: 0 when no record has that id.
        /// </summary>
        public int UpdateWarningsDocumentsEmployeesDownload(string id)
        {
            return Mark("downloaded", id);
        }

        public int UpdateWarningsDocumentsEmployeesReaded(string id)
        {
            return Mark("readed", id);
        }

        /// <summary>
        /// column is formatted into the statement text, and only id is bound as a parameter; both
        /// callers pass fixed column names.
        /// </summary>
        private int Mark(string column, string id)
        {
            // A row that is already marked still counts as affected, and its updatedAt is
            // refreshed.
            string strSql = string.Format("UPDATE WarningsDocumentsEmployees SET {0} = 1, updatedAt = '{1}' WHERE idWarningsDocumentsEmployees = @id ", column, CommonDBMethods.DateTimeNowToString());

            using (SqlConnection con = new SqlConnection(connectionString))
            {
                return SqlHelper.ExecuteNonQuery(con, CommandType.Text, strSql, new SqlParameter("@id", id ?? ""));
            }
        }

        public DataTable GetWarningsDocumentsEmployees(string idWarningsDocuments, string idEmployees)
        {
            // A null argument is bound as an empty string, so both filters apply on every call.
            string strSql = "SELECT * FROM WarningsDocumentsEmployees WHERE idWarningsDocuments = @idWarningsDocuments AND idEmployees = @idEmployees ";

            using (SqlConnection con = new SqlConnection(connectionString))
            {
                return SqlHelper.ExecuteDataset(con, CommandType.Text, strSql,
                    new SqlParameter("@idWarningsDocuments", idWarningsDocuments ?? ""),
                    new SqlParameter("@idEmployees", idEmployees ?? "")).Tables[0];
            }
        }

        /// <summary>
        /// listIdWarnings holds the warning document ids separated by commas ("id1,id2"); each id
        /// is bound as its own parameter.
        /// </summary>
        public DataTable GetWarningsDocumentsEmployeesByWarnings(string listIdWarnings)
        {
            var names = new List<string>();
            var parameters = new List<SqlParameter>();
            // For "a, b" the loop binds @id0 = "a" and @id1 = "b", which gives IN (@id0, @id1). A
            // null or empty list still makes one parameter holding "", so the IN list is never
            // empty.
            foreach (string idWarnings in (listIdWarnings ?? "").Split(','))
            {
                // names.Count is read before the Add, so the parameters are numbered from 0.
                names.Add("@id" + names.Count);
                parameters.Add(new SqlParameter(names[names.Count - 1], idWarnings.Trim()));
            }
            string strSql = string.Format("SELECT * FROM WarningsDocumentsEmployees WHERE idWarningsDocuments IN ({0}) ORDER BY idWarningsDocuments, idEmployees", string.Join(", ", names));

            using (SqlConnection con = new SqlConnection(connectionString))
            {
                return SqlHelper.ExecuteDataset(con, CommandType.Text, strSql, parameters.ToArray()).Tables[0];
            }
        }
    }
}
