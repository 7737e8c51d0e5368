using System;

namespace DataLayer
{
    public static class CommonDBMethods
    {
        /// <summary>
        /// Now as "yyyy-MM-dd HH:mm:ss", the form of the other dates written to the database.
        /// </summary>
        public static string DateTimeNowToString()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }
    }
}
