/*
 * Shared helpers for the access-control layer. AddUserPermissions fills a SQL template's two
 * placeholders with department or module restrictions. Other helpers filter in-memory DataTables
 * with DataTable expression syntax, build a device-type filter expression, resolve a lookup's
 * display text, compose dates, convert values to Int32 with a fallback, and translate between two
 * device numbering schemes. The methods here share no state, and AddUserPermissions is non-static
 * but reads no instance data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using AccessLogic.AccessDevices;
using AccessLogic.AccessEntities;
using DeviceConnections;

namespace AccessLogic.AccessCore
{
    [LicenseProvider(typeof(IntelliLockLicenseProvider))]
    public partial class CommonMethods : AccessTrack
    {
        /// <summary>
        /// Fills {0} of query with extra FROM entries and {1} with WHERE conditions that limit rows
        /// to the given ids. Both become empty strings when idDepartments is null, has no rows or
        /// has neither an idRow nor an IdModule column, and also when asTable matches no case. The
        /// query must contain {0} and {1}, and any literal braces in it must be doubled for
        /// string.Format.
        /// </summary>
        public string AddUserPermissions(string query, DataTable idDepartments, string asTable)
        {
            string depFilter = "";

            if (idDepartments != null)
            {
                // Each row adds its idRow value, or its IdModule value when the table has no idRow
                // column, followed by a comma; ids 3 and 7 build "3,7,".
                foreach (DataRow dr1 in idDepartments.Rows)
                {
                    
                    if (dr1.Table.Columns.Contains("idRow"))
                    {
                        depFilter += dr1.ItemArray.GetValue(dr1.Table.Columns.IndexOf("idRow")).ToString() + ",";
                    }
                    else if (dr1.Table.Columns.Contains("IdModule"))
                    {
                        depFilter += dr1.ItemArray.GetValue(dr1.Table.Columns.IndexOf("IdModule")).ToString() + ",";
                    }
                    
                }

                // Drops the trailing comma, turning "3,7," into "3,7".
                if(depFilter.Length > 0)
                {
                    depFilter = depFilter.Remove(depFilter.Length - 1, 1);
                }
            }

            string tableDepFilter = "";
            string departmentsFilter = "";

            // Most cases add a DepFilter table with a leading comma for the FROM list and a
            // condition ending in AND, so the template must follow {1} with more conditions.
            // Department and Schedules add no table, and the Department condition has no trailing
            // AND. With "3,7" and Employee.ASTABLE, {1} becomes "DepFilter.idDepartment IN ( 3,7 )
            // AND DepFilter.idEmployee = Employees.idEmployee AND ".
            if (depFilter != "")
            {
                switch (asTable)
                {
                    case Department.ASTABLE:
                        tableDepFilter = "";
                        departmentsFilter = " Departments.idDepartment IN ( " + depFilter + " ) ";
                        break;
                    case Visitor.ASTABLE:
                        tableDepFilter = ", VisitorsInDepartments as DepFilter";
                        departmentsFilter = " DepFilter.idDepartment IN ( " + depFilter + " ) AND " +
                                            " DepFilter.idVisitor = Visitors.idVisitor AND ";
                        break;
                    case Employee.ASTABLE:
                        tableDepFilter = ", EmployeesInDepartments as DepFilter ";
                        departmentsFilter = "DepFilter.idDepartment IN ( " + depFilter + " ) AND " +
                                            " DepFilter.idEmployee = Employees.idEmployee AND ";
                        break;
                    case Door.ASTABLE:
                        tableDepFilter = ", DevicesInDepartments as DepFilter, Devices";
                        departmentsFilter = "DepFilter.idDepartment IN ( " + depFilter + " ) AND " +
                                            " DepFilter.idDevice = Devices.idDevice AND " +
                                            " Devices.idDevice = Doors.idDevices AND ";
                        break;
                    // This condition refers to FINGERS, which the case does not add to the FROM
                    // list, so the template must already name that table.
                    case AccessDevices.FingerPrint.ASTABLE:
                        tableDepFilter = ", DevicesInDepartments as DepFilter, Devices, ModulesFPrintsEmployee,  Modules ";
                        departmentsFilter = "DepFilter.idDepartment IN ( " + depFilter + " ) AND " +
                                           " DepFilter.idDevice = Devices.idDevice AND " +
                                           " ModulesFPrintsEmployee.IdFinger = FINGERS.IdFinger  AND " +
                                           " ModulesFPrintsEmployee.idModule = Modules.idModule AND " +
                                          " Devices.idDevice = Modules.IdDevices AND ";
                        break;
                    case Software.ASTABLE:
                        tableDepFilter = ", DevicesInDepartments as DepFilter";
                        departmentsFilter = "DepFilter.idDepartment IN ( " + depFilter + " ) AND " +
                                            " DepFilter.idDevice = Software.idDevice AND ";
                        break;
                    case Relay.ASTABLE:
                        tableDepFilter = ", DevicesInDepartments as DepFilter";
                        departmentsFilter = "DepFilter.idDepartment IN ( " + depFilter + " ) AND " +
                                            " DepFilter.idDevice = Devices.idDevice AND ";
                        break;
                    case Schedules.ASTABLE:
                        tableDepFilter = "";
                        departmentsFilter = " Schedules.IdSchedule IN ( " + depFilter + " ) AND ";
                        break;
                    case Moviments.Movements.ASTABLE:
                        tableDepFilter = ", DevicesInDepartments as DepFilter";
                        departmentsFilter = "DepFilter.idDepartment IN ( " + depFilter + " ) AND " +
                                            " DepFilter.idDevice = Moviments.IdDevice AND ";
                        break;
                    case Devices.DEVICESASTABLE:
                        tableDepFilter = ", DevicesInDepartments as DepFilter";
                        departmentsFilter = "DepFilter.idDepartment IN ( " + depFilter + " ) AND " +
                                            " DepFilter.idDevice = Devices.idDevice AND ";
                        break;
                }
            }

            return string.Format( query, tableDepFilter, departmentsFilter );
        }

        /// <summary>
        /// Returns a new table with dt's schema, holding copies of the current rows that match
        /// filterString; dt itself is not changed. Deleted rows are left out, an empty filter keeps
        /// all current rows, and ImportRow keeps each row's values and row state.
        /// </summary>
        public static DataTable FilterTable(DataTable dt, string filterString)
        {
            DataTable dtResult = dt.Clone();

            foreach (DataRow row in dt.Select(filterString, "", DataViewRowState.CurrentRows))
            {
                dtResult.ImportRow(row);
            }

            return dtResult;
        }
        /// <summary>
        /// Same as the overload above, but sorts the copied rows by orderString, for example "Name
        /// DESC".
        /// </summary>
        public static DataTable FilterTable(DataTable dt, string filterString, string orderString)
        {
            DataTable dtResult = dt.Clone();

            foreach (DataRow row in dt.Select(filterString, orderString, DataViewRowState.CurrentRows))
            {
                dtResult.ImportRow(row);
            }

            return dtResult;
        }

        /// <summary>
        /// Builds an IN expression that keeps only rows whose columnName value is one of the listed
        /// device type names; any type not listed is excluded. The result can be passed as
        /// filterString to FilterTable.
        /// </summary>
        public static string GetExcludeUSBDevicesFilterString(string columnName)
        {
            return columnName + " IN ('Doors', 'FingerPrint','Relays','Readers','FaceId IR','FaceId Webcam','FaceId HD'," +
                                    "'Maxkey Fingerprint','Maxkey Mifare','Maxkey M2','Maxkey EMV', " +
                                    "'Multikey Fingerprint','Multikey Mifare','Multikey M2','Multikey VF','Multikey EMV', " +
                                    "'Multikey FP2','Multikey MFP-Fusion'," +
                                    "'CX4 Mifare','CX4 M2','CX4 Mifare OS','CX4 M2 OS','CX4 EMV','CX4 IP54', " +
                                    "'CX8 FP512','CX8 WIFI512','CX8 FP1024','CX8 WIFI1024','CX8 FPMX','CX8 WIFIMX', " +
                                    "'C4IP-Ethernet FINGERPRINT','C4IP-Ethernet WIEGAND','C4IP-Ethernet MIFARE'," +
                                    "'C4IP-WiFi FINGERPRINT','C4IP-WiFi WIEGAND','C4IP-WiFi MIFARE')";
        }

        /// <summary>
        /// Single quotes in editValue are doubled so it stays one string literal, and null is
        /// treated as empty. If several rows match, the Display text of the last one is returned;
        /// with no match the result is an empty string.
        /// </summary>
        public static string GetDeviceTypeFromLookUpEdit(DataTable source, string editValue)
        {
            string result = "";
            DataRow[] rows = source.Select("idDevice = '" + (editValue ?? "").Replace("'", "''") + "'");

            foreach (DataRow row in rows)
            {
                result = row["Display"].ToString();
            }

            return result;
        }

        /// <summary>
        /// Transforms the time of a specific date in specific field that is the time formatted with the day of the selected date.
        /// </summary>
        /// <param name="selectedDate">The date to change.</param>
        /// <param name="time">The time to put on the selected date.</param>
        public static DateTime GetFormatedDateTimeHour(DateTime selectedDate, DateTime time)
        {
            // Keeps the date of selectedDate and takes only the hour and minute from time. Seconds
            // and milliseconds become zero, so a time of 14:35:50 gives 14:35:00 on the selected
            // day.
            return new DateTime(selectedDate.Year, selectedDate.Month, selectedDate.Day, time.Hour, time.Minute, 0);
        }

        /// <summary>
        /// Turns day into an offset from the date GetFirstWeekDayDate returns for today. Monday (1)
        /// adds 0 days and Saturday (6) adds 5; Sunday, whose enum value is 0, adds 6 so it falls
        /// at the end.
        /// </summary>
        public static DateTime GetWeekDayDate(DayOfWeek day)
        {
            return GetFirstWeekDayDate(DateTime.Now.Date).AddDays(day != 0 ? (int)day - 1 : 6);
        }

        /// <summary>
        /// Converte valores de inteiro em STRING em inteiro aplicando um valor por defeito quando não é possivel fazer a conversão
        /// </summary>
        /// <param name="integrer">Valor referente ao inteiro</param>
        /// <param name="exReturnValue">Valor por defeito a aplicar quando não é possivel converter</param>
        /// <returns>Inteiro convertido</returns>
        public static int ConvertToInt32( Object integrer, int exReturnValue )
        {
            // Convert.ToInt32 returns 0 for null, so null yields 0 rather than exReturnValue. Text
            // "12" gives 12, while "abc", DBNull or a value outside the Int32 range throws and
            // gives exReturnValue. A double is rounded to the nearest even integer, so 2.5 gives
            // 2.
            int i;
            try
            {
                i = Convert.ToInt32( integrer );
            }
            catch
            {
                i = exReturnValue;
            }

            return i;
            }

        /// <summary>
        /// Maps 1 and 5 to 1 and maps 65537 and 65541 to 2; every other value passes through
        /// unchanged. The inverse below returns only 1 or 65537 for these, so 5 and 65541 do not
        /// come back after a round trip.
        /// </summary>
        public static int ConvertDeviceToLanvotixNumber(int number)
        {
            switch (number)
            {
                //direita
                case 1:
                    return 1;
                case 65537: //esquerda
                    return 2;
                case 5:
                    return 1;
                case 65541:
                    return 2;
                default:
                    return number;
            }
        }

        /// <summary>
        /// Inverse of the method above: 1 maps back to the right-hand code 1 and 2 to the left-hand
        /// code 65537; any other value passes through unchanged.
        /// </summary>
        public static int ConvertLanvotixToDeviceNumber(int number)
        {
            switch (number)
            {
                //direita
                case 1:
                    return 1;
                case 2: //esquerda
                    return 65537;
                default:
                    return number;
            }
        }
    }
}
