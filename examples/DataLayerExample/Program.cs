/*
 * Inserts a task, an employee's hours on it and an unread warning-document row, all with fresh
 * Guid ids and the fixed employee emp-1. It then calls DataLayer's update and query methods on
 * those ids in turn, printing each returned value or, through Print, each DataTable row by row.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;

/// <summary>
/// Opens DataLayer on the connection string given on the command line, adds a task and a warning
/// document to work on, runs DataLayer's calls and prints what they return.
/// </summary>
public static class DataLayerExample
{
    public static void Main(string[] args)
    {
        // args[0] must be an SQL Server connection string, used both for the inserts and by
        // DataLayer; with no argument it throws IndexOutOfRangeException.
        string connectionString = args[0];
        string idTask = Guid.NewGuid().ToString(), idWarning = Guid.NewGuid().ToString(), idDocument = Guid.NewGuid().ToString();
        using (SqlConnection con = new SqlConnection(connectionString))
        {
            SqlHelper.ExecuteNonQuery(con, CommandType.Text, "INSERT INTO TaskManagement (idTaskManagement, name, active, createdAt) VALUES (@id, 'New task', 1, @now)",
                new SqlParameter("@id", idTask), new SqlParameter("@now", DateTime.Now));
            SqlHelper.ExecuteNonQuery(con, CommandType.Text, "INSERT INTO TaskManagementEmployees (idTaskManagementEmployees, idTaskManagement, idEmployees, startDate, hours, createdBy) VALUES (@id, @task, 'emp-1', @now, 2.5, 'emp-1')",
                new SqlParameter("@id", Guid.NewGuid().ToString()), new SqlParameter("@task", idTask), new SqlParameter("@now", DateTime.Now));
            // downloaded and readed start at 0 before the two Update calls below get idWarning;
            // idDocument only appears in this row, and no document row of its own is inserted.
            SqlHelper.ExecuteNonQuery(con, CommandType.Text, "INSERT INTO WarningsDocumentsEmployees (idWarningsDocumentsEmployees, idWarningsDocuments, idEmployees, downloaded, readed) VALUES (@id, @doc, 'emp-1', 0, 0)",
                new SqlParameter("@id", idWarning), new SqlParameter("@doc", idDocument));
        }

        DataLayer.DataLayer dataLayer = new DataLayer.DataLayer(connectionString);
        Console.WriteLine("UpdateTaskManagementName: " + dataLayer.UpdateTaskManagementName(idTask, "Painting", "emp-1"));
        Console.WriteLine("UpdateTaskManagementActiveByCreatedAt: " + dataLayer.UpdateTaskManagementActiveByCreatedAt(false, DateTime.Now));
        Print("GetEmployeesOrMachinesRunningByEmployeeToClose", dataLayer.GetEmployeesOrMachinesRunningByEmployeeToClose("emp-1"));
        Print("GetTaskEmployeesHours", dataLayer.GetTaskEmployeesHours(idTask));
        Console.WriteLine("UpdateEmployeeParameter: " + dataLayer.UpdateEmployeeParameter("emp-1", "language", "en_GB"));
        Console.WriteLine("UpdateWarningsDocumentsEmployeesDownload: " + dataLayer.UpdateWarningsDocumentsEmployeesDownload(idWarning));
        Console.WriteLine("UpdateWarningsDocumentsEmployeesReaded: " + dataLayer.UpdateWarningsDocumentsEmployeesReaded(idWarning));
        Print("GetWarningsDocumentsEmployees", dataLayer.GetWarningsDocumentsEmployees(idDocument, "emp-1"));
        // The argument is a comma-separated list: the inserted document id, then other, which
        // matches no row added here.
        Print("GetWarningsDocumentsEmployeesByWarnings", dataLayer.GetWarningsDocumentsEmployeesByWarnings(idDocument + ",other"));
    }

    private static void Print(string call, DataTable table)
    {
        Console.WriteLine(call + ": " + table.Rows.Count + " row(s)");
        foreach (DataRow row in table.Rows)
        {
            // string.Join calls ToString on each item, so a DBNull value prints as an empty field
            // between separators.
            Console.WriteLine("  " + string.Join(" | ", row.ItemArray));
        }
    }
}
