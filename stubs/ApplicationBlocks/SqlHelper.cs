// Stand-in for Microsoft.ApplicationBlocks.Data.SqlHelper, which NuGet does not serve: only the
// three members the project calls, doing the work with SqlCommand and SqlDataAdapter.
using System.Data;
using System.Data.SqlClient;

namespace Microsoft.ApplicationBlocks.Data
{
    public static class SqlHelper
    {
        public static DataSet ExecuteDataset(SqlConnection connection, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            DataSet ds = new DataSet();
            Run(connection, commandType, commandText, commandParameters, cmd => new SqlDataAdapter(cmd).Fill(ds));
            return ds;
        }

        public static int ExecuteNonQuery(SqlConnection connection, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            int rows = 0;
            Run(connection, commandType, commandText, commandParameters, cmd => rows = cmd.ExecuteNonQuery());
            return rows;
        }

        public static object ExecuteScalar(SqlConnection connection, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            object value = null;
            Run(connection, commandType, commandText, commandParameters, cmd => value = cmd.ExecuteScalar());
            return value;
        }

        /// <summary>
        /// Opens the connection when it is closed and closes it again afterwards; the parameters
        /// are detached so the caller may reuse them.
        /// </summary>
        private static void Run(SqlConnection connection, CommandType commandType, string commandText, SqlParameter[] commandParameters, System.Action<SqlCommand> action)
        {
            bool mustCloseConnection = connection.State != ConnectionState.Open;
            if (mustCloseConnection) connection.Open();
            try
            {
                using (SqlCommand cmd = new SqlCommand(commandText, connection))
                {
                    cmd.CommandType = commandType;
                    if (commandParameters != null) cmd.Parameters.AddRange(commandParameters);
                    action(cmd);
                    cmd.Parameters.Clear();
                }
            }
            finally
            {
                if (mustCloseConnection) connection.Close();
            }
        }
    }
}
