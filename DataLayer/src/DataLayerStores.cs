using TimeWatchNew;

namespace DataLayer
{
    public partial class DataLayer
    {
        private TaskManagement dbTaskManagement;
        private Employees dbEmployees;
        private Warnings dbWarnings;

        public DataLayer(string connectionString)
        {
            dbTaskManagement = new TaskManagement(connectionString);
            dbEmployees = new Employees(connectionString);
            dbWarnings = new Warnings(connectionString);
        }

        /// <summary>
        /// The text of a column value; NULL and DBNull give an empty string.
        /// </summary>
        public string GetValue(object value)
        {
            return System.Convert.ToString(value);
        }
    }
}
