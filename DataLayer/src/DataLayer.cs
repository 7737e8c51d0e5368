/*
 * Forwards task-management, employee-parameter and warning-document calls to dbTaskManagement,
 * dbEmployees and dbWarnings, returning each result unchanged. No method here adds checks,
 * conversions or state, so a caller gets the same behaviour as calling those objects directly.
 */
using System;
using System.Data;

using TimeWatchNew;
namespace DataLayer
{
    public partial class DataLayer
    {
        /// <summary>
        /// The ids and name pass through unchecked, and the returned int comes straight from
        /// dbTaskManagement.
        /// </summary>
        public int UpdateTaskManagementName(string idTaskManagement, string name, string idEmployees)
        {
            return dbTaskManagement.UpdateTaskManagementName(idTaskManagement, name, idEmployees);
        }
        public int UpdateEmployeeParameter(string idEmployees, string parameterName, string value)
        {
            return dbEmployees.UpdateEmployeeParameter(idEmployees, parameterName, value);
        }

        public DataTable GetEmployeesOrMachinesRunningByEmployeeToClose(string idEmployees)
        {
            return dbTaskManagement.GetEmployeesOrMachinesRunningByEmployeeToClose(idEmployees);
        }
        /// <summary>
        /// The flag and date are handed on as given; this layer does not adjust the date.
        /// </summary>
        public int UpdateTaskManagementActiveByCreatedAt(bool active, DateTime date)
        {
            return dbTaskManagement.UpdateTaskManagementActiveByCreatedAt(active, date);
        }

        public DataTable GetTaskEmployeesHours(string idTaskManagement)
        {
            return dbTaskManagement.GetTaskEmployeesHours(idTaskManagement);
        }


        public int UpdateWarningsDocumentsEmployeesDownload(string id)
        {
            return dbWarnings.UpdateWarningsDocumentsEmployeesDownload(id);
        }
        /// <summary>
        /// Both this and the download method take the same id string, each passed to its own
        /// dbWarnings call.
        /// </summary>
        public int UpdateWarningsDocumentsEmployeesReaded(string id)
        {
            return dbWarnings.UpdateWarningsDocumentsEmployeesReaded(id);
        }

        
        public DataTable GetWarningsDocumentsEmployees(string idWarningsDocuments, string idEmployees)
        {
            return dbWarnings.GetWarningsDocumentsEmployees(idWarningsDocuments, idEmployees);
        }
        
        /// <summary>
        /// The list of ids arrives as one string and is passed on without being split or
        /// reformatted.
        /// </summary>
        public DataTable GetWarningsDocumentsEmployeesByWarnings(string listIdWarnings)
        {
            return dbWarnings.GetWarningsDocumentsEmployeesByWarnings(listIdWarnings);
        }
         
    }
} 
