using System.Data;
using System.Data.SqlClient;

namespace AccessLogic.AccessCore
{
    /// <summary>
    /// The program's SQL Server database (AccessTrack.DB): its connection string and schema.
    /// </summary>
    public class DataBase
    {
        private string connectionString;

        public DataBase(string connString)
        {
            connectionString = connString;
            Schema = new DataBaseSchema();
        }

        public DataBaseSchema Schema { get; private set; }

        /// <summary>
        /// Runs the query in a transaction of its own and returns its result tables.
        /// </summary>
        public DataSet ExecuteInTransactionReturnDataTable(string strSql, params SqlParameter[] commandParameters)
        {
            DataSet ds = new DataSet();
            using (SqlConnection con = new SqlConnection(connectionString))
            {
                con.Open();
                using (SqlTransaction tran = con.BeginTransaction())
                using (SqlCommand cmd = new SqlCommand(strSql, con, tran))
                {
                    cmd.Parameters.AddRange(commandParameters);
                    new SqlDataAdapter(cmd).Fill(ds);
                    tran.Commit();
                }
            }
            return ds;
        }
    }

    public class DataBaseSchema
    {
        /// <summary>
        /// The schema that holds the program's tables.
        /// </summary>
        public string SchemaName { get { return "dbo"; } }
    }

    public static class GlobalVars
    {
        /// <summary>
        /// The connection string of the active database, which DataLayerExecute, DbDoors and each
        /// AccessTrack's DataLayer work on.
        /// </summary>
        public static string activeDir;
    }
}
