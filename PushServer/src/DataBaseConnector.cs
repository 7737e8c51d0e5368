/*
 * Stores and reads SQL Server rows for a device push server: employees, RFID cards, device status,
 * attendance records and a queue of device commands. Every method opens its own short-lived
 * connection from the one stored connection string and runs text SQL through SqlHelper.
 * Caller-supplied values go in as SqlParameters, and fixed values and timestamps are formatted
 * straight into the SQL text. Errors are caught, logged and turned into a return of -1, "-1", null
 * or false, so callers must check return values instead of catching. Methods that queue device
 * commands add rows with state 0, and getCommandsToExecute reads those rows back.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using Microsoft.ApplicationBlocks.Data;
using AccessUtils;
using DataLayer;
using System.Threading;

namespace PushServer
{
    public class DataBaseConnector
    {
        /// <summary>
        /// Set once by the constructor and used to open a new SqlConnection in every method, so no
        /// connection is held between calls.
        /// </summary>
        private string connectionString;

        public DataBaseConnector(string connString)
        {
            connectionString = connString;
        }

        /// <summary>
        /// Returns true when the Parameters query gives back at least one table, even one with zero
        /// rows. Any exception, such as a bad connection string or a missing table, is logged and
        /// gives false.
        /// </summary>
        public bool VerifyConnection()
        {
            try
            {
                DataSet ds = null;
                using (SqlConnection con = new SqlConnection(connectionString))
                {
                    ds = SqlHelper.ExecuteDataset(con, CommandType.Text, "SELECT * FROM Parameters ");
                }
                if ((ds != null) && (ds.Tables.Count > 0))
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                AccessUtils.AccessUtils.Log.Error("", ex);
            }
            return false;
        }

        /// <summary>
        /// Inserts one Employees row with a new GUID id and fixed values for every column except
        /// number, name and deviceName. Returns the new id, or "-1" if anything throws.
        /// </summary>
        public string insertUser(string number, string name)
        {
            try
            {
                // The generated GUID is both the primary key written into the row and the value
                // returned to the caller.
                string idEmployees = Guid.NewGuid().ToString();
                int gender = 0;
                string dateBirth = "kZpg+vsbnytz4aVahpE89IfYnvSUzFoJurs81fQuaBI=";
                string idDepartment = "623e6c22-5f51-469d-851e-818b95d5bf33";
                string idProfile = "88ef540a-3a00-4187-9cd8-89bd5877e692";
                string fiscalNumber = "SyAFEYGGtxP5tvHaYyZL0w==";
                string identityTicket = "SyAFEYGGtxP5tvHaYyZL0w==";
                string identityTicketDate = "kZpg+vsbnytz4aVahpE89IfYnvSUzFoJurs81fQuaBI=";
                string identityTicketCity = "34e64f4f-07a3-4723-a660-27a1eef32f0d";
                string passportNumber = "SyAFEYGGtxP5tvHaYyZL0w==";
                string passportCountry = "45eebe60-f844-40e1-92d5-c1cc1527b450";
                string joinDate = "Li9nqcSleLfEdpOTaMUaJyP7AiX39OKV3ziEn9jgzHE=";
                string nationality = "56a231af-85fe-4511-aca6-8a823a0ee22a";
                string address = "SyAFEYGGtxP5tvHaYyZL0w==";
                string postalCode = "SyAFEYGGtxP5tvHaYyZL0w==";
                string companyMobilePhone = "SyAFEYGGtxP5tvHaYyZL0w==";
                string city = "34e64f4f-07a3-4723-a660-27a1eef32f0d";
                string country = "45eebe60-f844-40e1-92d5-c1cc1527b450";
                string personalHousePhone = "SyAFEYGGtxP5tvHaYyZL0w==";
                string personalMobilePhone = "SyAFEYGGtxP5tvHaYyZL0w==";
                string personalEmail = "SyAFEYGGtxP5tvHaYyZL0w==";
                string companyPhone = "SyAFEYGGtxP5tvHaYyZL0w==";
                string companyEmail = "SyAFEYGGtxP5tvHaYyZL0w==";
                string password = "";
                string photo = "defaultMen.gif";
                string emergencyName1 = "SyAFEYGGtxP5tvHaYyZL0w==";
                string emergencyPhone1 = "SyAFEYGGtxP5tvHaYyZL0w==";
                string emergencyName2 = "SyAFEYGGtxP5tvHaYyZL0w==";
                string emergencyPhone2 = "SyAFEYGGtxP5tvHaYyZL0w==";
                string bloodType = "SyAFEYGGtxP5tvHaYyZL0w==";
                string notes = "SyAFEYGGtxP5tvHaYyZL0w==";
                string socialSecurity = "Eq5J1DBP6gcltT+Efh1r+Q==";
                string idAcademicDegree = "b556dbb3-1c92-41e6-a8b6-3b2ae5a4bc5c";
                string workType = "Full-Time";
                // deviceName is the caller's name and is bound as @deviceName below.
                string deviceName = name;
                int devicePrivilege = 0;
                string minWeekHours = "0";
                string rhEmployeeNumber = "";
                string activeDirName = "";
                int hoursPackage = 0;
                int maritalStatus = 0;
                string vigilantNumber = "";
                string nib = "SyAFEYGGtxP5tvHaYyZL0w==";
                string typeID1 = "0";
                string typeID2 = "0";
                string dependenceNumber = "nljz8Y0LZpKq/yryq/LQ9Q==";
                string initials = "";
                int removeLunchHour = 0;
                string price = "1";
                int deficiency = 0;
                string publicFunctionJoinDate = "9ycPxsRWTa+O0HqnM8rrLE/t+KZDtY7Ukfufh3kh/bU=";
                string professionalSituation = "SyAFEYGGtxP5tvHaYyZL0w==";
                string numberProfessionalSituation = "SyAFEYGGtxP5tvHaYyZL0w==";
                string paymentDate = "kZpg+vsbnytz4aVahpE89IfYnvSUzFoJurs81fQuaBI=";

                // Placeholder {n} takes the n-th argument after the format string, and columns and
                // arguments line up by position, so adding or removing a column means renumbering
                // every later placeholder and argument. {1}, {2} and {38} are left out of the text
                // because number, name and deviceName are bound as @-parameters. Some arguments
                // are reused: city fills both city and workCity, nib fills nib through nib4, and
                // removeLunchHour fills both lunch columns. SET DATEFORMAT ymd makes the server
                // read createdAt, written as yyyy-MM-dd HH:mm:ss, as year-month-day.
                string strSql = string.Format(@"SET DATEFORMAT ymd 
                    INSERT INTO [Employees] (idEmployees, number, name, gender, dateBirth, idDepartment, idProfile, fiscalNumber, identityTicket, identityTicketDate, identityTicketCity, 
                    passportNumber, passportCountry, joinDate, nationality, address, postalCode, companyMobilePhone, city, country, personalHousePhone, personalMobilePhone, personalEmail, 
                    companyPhone, companyEmail, password, photo, emergencyName1, emergencyPhone1, emergencyName2, emergencyPhone2, bloodType, enable, oldEmployee, notes, socialSecurity, 
                    idAcademicDegree, workType, deviceName, devicePrivilege, minWeekHours, rhEmployeeNumber, activeDirName, hoursPackage, workCity, maritalStatus, vigilantNumber, nib, 
                    typeID1, typeID2, dependenceNumber, initials, removeLunchHour, createdAt, price, deficiency, removeLunchHourWithoutMoviments, deleted, hasAccess, nib2, nib3, nib4, 
                    ignoreHolidays, publicFunctionJoinDate, professionalSituation, numberProfessionalSituation, ignoreExtraHours, taskManagementDifferentValue, taskManagementIndexType, 
                    taskManagementIndexValue, typeOfApproval, paymentDate) 
                    VALUES ('{0}',@number, @name,'{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}','{11}','{12}','{13}','{14}','{15}','{16}','{17}','{18}','{19}','{20}','{21}','{22}','{23}',
                    '{24}','{25}','{26}','{27}','{28}','{29}','{30}','{31}','{32}','{33}', '{34}', '{35}', '{36}', '{37}', @deviceName, '{39}', '{40}','{41}', '{42}', '{43}', '{44}', '{45}', 
                    '{46}', '{47}', '{48}', '{49}', '{50}', '{51}', '{52}', '{53}', '{54}', '{55}', '{56}', '{57}', '{58}', '{59}', '{60}', '{61}', '{62}', '{63}', '{64}', '{65}', '{66}',
                    '{67}', '{68}', '{69}', '{70}', '{71}')",
                    idEmployees, number, name, gender, dateBirth, idDepartment, idProfile, fiscalNumber, identityTicket, identityTicketDate, identityTicketCity, passportNumber, passportCountry,
                    joinDate, nationality, address, postalCode, companyMobilePhone, city, country, personalHousePhone, personalMobilePhone, personalEmail,
                    companyPhone, companyEmail, password, photo, emergencyName1, emergencyPhone1, emergencyName2, emergencyPhone2, bloodType, 1, 0,
                    notes, socialSecurity, idAcademicDegree, workType, deviceName, devicePrivilege, minWeekHours, rhEmployeeNumber, activeDirName,
                    hoursPackage, city, maritalStatus, vigilantNumber, nib, typeID1, typeID2, dependenceNumber,
                    initials, removeLunchHour, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), price, deficiency, removeLunchHour, 0, 1, nib, nib, nib, 0, publicFunctionJoinDate, professionalSituation, numberProfessionalSituation, 0, 0, 1, 1, 0, paymentDate);
                // The logged text holds the @-names, not the caller's number or name, because
                // those are never formatted into it.
                AccessUtils.AccessUtils.Log.Debug("strSql: " + strSql);

                using (SqlConnection con = new SqlConnection(connectionString))
                {
                    // Null inputs are sent as empty strings rather than DBNull.
                    SqlHelper.ExecuteNonQuery(con, CommandType.Text, strSql,
                        new SqlParameter("@number", number ?? ""),
                        new SqlParameter("@name", name ?? ""),
                        new SqlParameter("@deviceName", deviceName ?? ""));
                }

                return idEmployees;
            }
            catch (Exception ex)
            {
                AccessUtils.AccessUtils.Log.Error("insertDataInDataBase: " + ex.Message, ex);
                return "-1";
            }
        }

        /// <summary>
        /// Returns the number of rows updated: 0 when no employee has that id, or -1 after a logged
        /// exception.
        /// </summary>
        internal int UpdateUserPassword(string idEmployee, string password)
        {
            int result = -1;
            try
            {

                string strSql = string.Format("SET DATEFORMAT ymd UPDATE Employees SET password = @password, updatedAt = '{0}' WHERE idEmployees = @idEmployee ", CommonDBMethods.DateTimeNowToString());


                using (SqlConnection con = new SqlConnection(connectionString))
                {
                    result = SqlHelper.ExecuteNonQuery(con, CommandType.Text, strSql,
                        new SqlParameter("@password", password ?? ""),
                        new SqlParameter("@idEmployee", idEmployee ?? ""));
                }

            }
            catch (Exception ex)
            {
                AccessUtils.AccessUtils.Log.Error("UpdateUserPassword: " + ex.Message, ex);

            }
            return result;

        }

        /// <summary>
        /// Sets a new number on an existing card row. Returns rows affected, or -1 on exception.
        /// </summary>
        internal int UpdateUserCard(string idRfidCards, string number)
        {
            int result = -1;
            try
            {

                string strSql = string.Format("SET DATEFORMAT ymd UPDATE RfidCards SET number = @number, updatedAt = '{0}' WHERE idRfidCards = @idRfidCards ", CommonDBMethods.DateTimeNowToString());
                AccessUtils.AccessUtils.Log.Debug(strSql);

                using (SqlConnection con = new SqlConnection(connectionString))
                {
                    result = SqlHelper.ExecuteNonQuery(con, CommandType.Text, strSql,
                        new SqlParameter("@number", number ?? ""),
                        new SqlParameter("@idRfidCards", idRfidCards ?? ""));
                }

            }
            catch (Exception ex)
            {
                AccessUtils.AccessUtils.Log.Error("UpdateUserCard: " + ex.Message, ex);

            }
            return result;

        }

        /// <summary>
        /// Creates a card row with a new GUID, active 1 and customID 0, then links it to the
        /// employee in EmployeesRfidCards. The result is the row count of the second insert only.
        /// </summary>
        internal int InsertUserCard(string idEmployees, string number)
        {
            int result = -1;
            try
            {

                string idRfidCards = Guid.NewGuid().ToString();

                // The idDevicesType value is fixed, so every card made here gets the same device
                // type.
                string strSql = string.Format("SET DATEFORMAT ymd INSERT INTO RfidCards (idRfidCards, number, active, customID, idDevicesType, createdAt) VALUES ('{0}', @number, '{1}', '{2}', '{3}', '{4}') ", idRfidCards, 1, 0, "00df803b-453f-489a-a052-68c4a76d2991", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

                string strSql2 = string.Format("SET DATEFORMAT ymd INSERT INTO EmployeesRfidCards (idEmployees, idRfidCards, createdAt) VALUES (@idEmployees, '{0}', '{1}') ", idRfidCards, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));


                using (SqlConnection con = new SqlConnection(connectionString))
                {
                    // The card insert must run first because the link row refers to idRfidCards.
                    // The two statements are not in one transaction, so if the second one throws,
                    // the card row stays without a link and -1 is returned.
                    SqlHelper.ExecuteNonQuery(con, CommandType.Text, strSql, new SqlParameter("@number", number ?? ""));
                    result = SqlHelper.ExecuteNonQuery(con, CommandType.Text, strSql2, new SqlParameter("@idEmployees", idEmployees ?? ""));
                }

            }
            catch (Exception ex)
            {
                AccessUtils.AccessUtils.Log.Error("InsertUserCard: " + ex.Message, ex);

            }

            return result;
        }

        /// <summary>
        /// Copies a data-changing statement into SyncToServer with state 0 when the flag is set.
        /// Every exception is swallowed, so the caller's own statement is never affected by a
        /// failure here.
        /// </summary>
        protected void sendToCloud(string strSql, bool sendToCloud)
        {
            try
            {
                if (sendToCloud)
                {
                    try
                    {
                        // Pauses the calling thread for 100 ms before queueing.
                        Thread.Sleep(100);
                    }
                    catch
                    {
                    }

                    // The check is a case-insensitive substring match anywhere in the text, so a
                    // SELECT that names a column such as updatedAt also matches on UPDATE.
                    if ((strSql.ToUpper().Contains("INSERT")) || (strSql.ToUpper().Contains("UPDATE")) || (strSql.ToUpper().Contains("DELETE")))
                    {
                        string str = @"INSERT INTO [SyncToServer] ([oid],[query],[crt_at],[upl_at],[state]) VALUES ('{0}', '{1}', '{2}', '{3}', 0) ";
                        // The statement is stored as Base64 so that quotes inside it cannot break
                        // the quoted literal it is formatted into. crt_at and upl_at both get the
                        // current local time with milliseconds.
                        string strSqlBase64 = Base64Encode(strSql);
                        str = string.Format(str, Guid.NewGuid(), strSqlBase64, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
                        using (SqlConnection con = new SqlConnection(connectionString))
                        {
                            SqlHelper.ExecuteScalar(con, CommandType.Text, str);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// UTF-8 bytes to a Base64 string. For example "ab" becomes bytes 0x61 0x62 and then
        /// "YWI=". A null input throws.
        /// </summary>
        public static string Base64Encode(string plainText)
        {
            var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
            return System.Convert.ToBase64String(plainTextBytes);
        }

        /// <summary>
        /// Records a device's last contact time (local time, yyyy-MM-dd HH:mm:ss) and IP by serial
        /// number. Returns 0 even if no device matched, and -1 only on an exception.
        /// </summary>
        public int updateDeviceInformation(string serialNumber, string ip)
        {
            try
            {
                string strSql = "UPDATE Devices SET lastCommunication = '{0}', ipAddress = @ip, updatedAt = '{1}' WHERE serialNumber = @serialNumber ";
                strSql = string.Format(strSql, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), CommonDBMethods.DateTimeNowToString());


                using (SqlConnection con = new SqlConnection(connectionString))
                {
                    SqlHelper.ExecuteNonQuery(con, CommandType.Text, strSql,
                        new SqlParameter("@ip", ip ?? ""),
                        new SqlParameter("@serialNumber", serialNumber ?? ""));
                }
            }
            catch (Exception ex)
            {
                AccessUtils.AccessUtils.Log.Error("updateLastCommunication: " + ex.Message, ex);
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// Sets updatedAt to tomorrow's local date with no time part, so the stored value is
        /// midnight one day ahead. Returns 0 whether or not a row matched, or -1 on an exception.
        /// </summary>
        public int updateLastUpdate(string serialNumber)
        {
            try
            {
                string strSql = "UPDATE Devices SET updatedAt = '{0}' WHERE serialNumber = @serialNumber ";
                strSql = string.Format(strSql, DateTime.Now.AddDays(1).ToString("yyyy-MM-dd"));


                using (SqlConnection con = new SqlConnection(connectionString))
                {
                    SqlHelper.ExecuteNonQuery(con, CommandType.Text, strSql, new SqlParameter("@serialNumber", serialNumber ?? ""));
                }
            }
            catch (Exception ex)
            {
                AccessUtils.AccessUtils.Log.Error("insertDataInDataBase: " + ex.Message, ex);
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// Soft-deletes every EmployeesGPRS row for the device by stamping deletedAt, and leaves
        /// the rows in place. Returns 0, or -1 on an exception.
        /// </summary>
        public int deleteEmployeesGRPS(string idDevices)
        {
            try
            {
                string strSql = string.Format("UPDATE EmployeesGPRS SET deletedAt = '{0}' WHERE idDevices = @idDevices ", CommonDBMethods.DateTimeNowToString());

                using (SqlConnection con = new SqlConnection(connectionString))
                {
                    SqlHelper.ExecuteNonQuery(con, CommandType.Text, strSql, new SqlParameter("@idDevices", idDevices ?? ""));
                }
            }
            catch (Exception ex)
            {
                AccessUtils.AccessUtils.Log.Error("insertDataInDataBase: " + ex.Message, ex);
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// Writes one attendance record to CHECKINOUT. An identical row is deleted first, so
        /// sending the same record again leaves a single copy instead of a duplicate. Returns 0 on
        /// success, -1 on an exception.
        /// </summary>
        public int insertDataInDataBase(string pin, string time, string status, string verify, string id)
        {
            try
            {
                // The delete and the insert use separate connections and no transaction. If the
                // insert fails after the delete, the earlier copy of the record is gone.
                string strSql = "delete from CHECKINOUT where USERID = @pin and CHECKTIME= @time and CHECKTYPE= @status and VERIFYCODE= @verify and MACHINE = @id";

                using (SqlConnection con = new SqlConnection(connectionString))
                {
                    // A fresh parameter array is built for each statement, so no SqlParameter
                    // instance is shared between the two commands.
                    SqlHelper.ExecuteNonQuery(con, CommandType.Text, strSql, CheckInOutParameters(pin, time, status, verify, id));
                }


                strSql = "insert into CHECKINOUT (USERID,CHECKTIME,CHECKTYPE,VERIFYCODE,MACHINE)";
                strSql += "values (@pin, @time, @status, @verify, @id)";

                using (SqlConnection con = new SqlConnection(connectionString))
                {
                    SqlHelper.ExecuteNonQuery(con, CommandType.Text, strSql, CheckInOutParameters(pin, time, status, verify, id));

                }
            }
            catch (Exception ex)
            {
                AccessUtils.AccessUtils.Log.Error("insertDataInDataBase: " + ex.Message, ex);
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// Maps the five record fields to the @-names used by both CHECKINOUT statements, with null
        /// turned into an empty string. All values go in as strings, and the server converts them
        /// to the column types.
        /// </summary>
        private static SqlParameter[] CheckInOutParameters(string pin, string time, string status, string verify, string id)
        {
            return new SqlParameter[]
            {
                new SqlParameter("@pin", pin ?? ""),
                new SqlParameter("@time", time ?? ""),
                new SqlParameter("@status", status ?? ""),
                new SqlParameter("@verify", verify ?? ""),
                new SqlParameter("@id", id ?? "")
            };
        }

        public DataSet getCommandsToExecute(string serialNumber)
        {
            try
            {
                string strSql = "SELECT * FROM CommandsGRPS WHERE deletedAt IS NULL AND state = 0 ORDER BY createdAt ASC";
                if (serialNumber != "")
                {
                    strSql = "SELECT * FROM CommandsGRPS WHERE deletedAt IS NULL AND state = 0 AND serialNumber = @serialNumber ORDER BY createdAt ASC";
                }

                DataSet ds = null;
                using (SqlConnection con = new SqlConnection(connectionString))
                {
                    ds = SqlHelper.ExecuteDataset(con, CommandType.Text, strSql, new SqlParameter("@serialNumber", serialNumber ?? ""));
                }
                if (ds != null)
                {
                    if (ds.Tables.Count > 0)
                    {
                        return ds;
                    }
                }

            }
            catch (Exception ex)
            {
                AccessUtils.AccessUtils.Log.Error("getCommandsToExecute: " + ex.Message, ex);
            }

            return null;
        }

        /// <summary>
        /// Marks a queued command with its new state and the device's reply. Returns rows affected,
        /// or -1 on an exception.
        /// </summary>
        internal int UpdateCommand(string idCommandsGRPS, string state, string reply)
        {
            int result = -1;
            try
            {
                // Apostrophes in the device's reply are replaced with ´ before storing. A null
                // reply throws here, so it is logged and nothing is updated.
                reply = reply.Replace("'", "´");
                // The same {0} placeholder fills both ExecutedDate and updatedAt.
                string strSql2 = "UPDATE CommandsGRPS SET STATE = @state, ExecutedDate = '{0}', Result = @result, updatedAt = '{0}' WHERE idCommandsGRPS = @id ";
                // ExecutedDate and updatedAt get the same UTC time, as yyyy-MM-dd HH:mm:ss text.
                string strSql = string.Format(strSql2, DateTime.Now.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss"));

                using (SqlConnection con = new SqlConnection(connectionString))
                {
                    result = SqlHelper.ExecuteNonQuery(con, CommandType.Text, strSql,
                        new SqlParameter("@state", state ?? ""),
                        new SqlParameter("@result", reply),
                        new SqlParameter("@id", idCommandsGRPS ?? ""));
                }
            }
            catch (Exception ex)
            {
                AccessUtils.AccessUtils.Log.Error("getCommandsToExecute: " + ex.Message, ex);
            }


            return result;
        }

        /// <summary>
        /// Queues a user-record command for one device instead of contacting it directly. The
        /// fields are joined with tabs, and Card is wrapped in brackets. For example PIN=7, Name=X,
        /// Pri=0, Password="", Card=123, Grp=1, Tz=0 gives "DATA UPDATE USERINFO
        /// PIN=7\tName=X\tPri=0\tPasswd=\tCard=[123]\tGrp=1\tTZ=0". Returns 1 when the row is
        /// queued, or -1 on an exception.
        /// </summary>
        public int AddUserToDevice(string PIN, string Name, string Pri, string Password, string Card, string Grp, string Tz, string serialNumber)
        {
            var result = -1;
            try
            {

                string strCommand = "DATA UPDATE USERINFO PIN={0}\tName={1}\tPri={2}\tPasswd={3}\tCard=[{4}]\tGrp={5}\tTZ={6}";
                strCommand = string.Format(strCommand, PIN, Name, Pri, Password, Card, Grp, Tz);

                // The command is inserted with state 0, the same state getCommandsToExecute
                // selects, so it becomes pending right away.
                string strSql2 = "INSERT INTO CommandsGRPS (COMMAND, STATE, serialNumber, createdAt) VALUES (@command, '{0}', @serialNumber, '{1}')";
                string strSql = string.Format(strSql2, "0", CommonDBMethods.DateTimeNowToString());

                using (SqlConnection con = new SqlConnection(connectionString))
                {
                    result = SqlHelper.ExecuteNonQuery(con, CommandType.Text, strSql,
                        new SqlParameter("@command", strCommand),
                        new SqlParameter("@serialNumber", serialNumber ?? ""));
                }
            }
            catch (Exception ex)
            {
                AccessUtils.AccessUtils.Log.Error("AddUserToDevice: " + ex.Message, ex);
            }


            return result;
        }

        /// <summary>
        /// Queues a "DATA DELETE USERINFO" command for the PIN on the given device. Returns rows
        /// inserted, or -1 on an exception.
        /// </summary>
        internal int DelUserFromDevice(string PIN, string serialNumber)
        {
            var result = -1;
            try
            {

                string strCommand = "DATA DELETE USERINFO PIN={0}";
                strCommand = string.Format(strCommand, PIN);


                string strSql2 = "INSERT INTO CommandsGRPS (COMMAND, STATE, serialNumber, createdAt) VALUES (@command, '{0}', @serialNumber, '{1}')";
                string strSql = string.Format(strSql2, "0", CommonDBMethods.DateTimeNowToString());


                using (SqlConnection con = new SqlConnection(connectionString))
                {
                    result = SqlHelper.ExecuteNonQuery(con, CommandType.Text, strSql,
                        new SqlParameter("@command", strCommand),
                        new SqlParameter("@serialNumber", serialNumber ?? ""));
                }
            }
            catch (Exception ex)
            {
                AccessUtils.AccessUtils.Log.Error("DelUserFromDevice: " + ex.Message, ex);
            }


            return result;
        }

        /// <summary>
        /// Queues deletion of one fingerprint template, identified by PIN and FID, on the given
        /// device. Returns rows inserted, or -1 on an exception.
        /// </summary>
        internal int DelUserFPFromDevice(string PIN, string FPID, string serialNumber)
        {
            var result = -1;
            try
            {

                string strCommand = "DATA DELETE FINGERTMP PIN={0}\tFID={1}";
                strCommand = string.Format(strCommand, PIN, FPID);


                string strSql2 = "INSERT INTO CommandsGRPS (COMMAND, STATE, serialNumber, createdAt) VALUES (@command, '{0}', @serialNumber, '{1}')";
                string strSql = string.Format(strSql2, "0", CommonDBMethods.DateTimeNowToString());


                using (SqlConnection con = new SqlConnection(connectionString))
                {
                    result = SqlHelper.ExecuteNonQuery(con, CommandType.Text, strSql,
                        new SqlParameter("@command", strCommand),
                        new SqlParameter("@serialNumber", serialNumber ?? ""));
                }
            }
            catch (Exception ex)
            {
                AccessUtils.AccessUtils.Log.Error("DelUserFPFromDevice: " + ex.Message, ex);
            }


            return result;
        }

        /// <summary>
        /// Queues a fingerprint template upload. Size is the template string's character count, so
        /// a TMP of "ABCD" gives Size=4. A null TMP throws on .Length, and -1 is returned with
        /// nothing queued.
        /// </summary>
        internal int AddUserFPToDevice(string PIN, string FPID, string Valid, string TMP, string serialNumber)
        {
            var result = -1;
            try
            {

                string strCommand = "DATA UPDATE FINGERTMP PIN={0}\tFID={1}\tSize={2}\tValid={3}\tTMP={4}";
                strCommand = string.Format(strCommand, PIN, FPID, TMP.Length, Valid, TMP);


                string strSql2 = "INSERT INTO CommandsGRPS (COMMAND, STATE, serialNumber, createdAt) VALUES (@command, '{0}', @serialNumber, '{1}')";
                string strSql = string.Format(strSql2, "0", CommonDBMethods.DateTimeNowToString());


                using (SqlConnection con = new SqlConnection(connectionString))
                {
                    result = SqlHelper.ExecuteNonQuery(con, CommandType.Text, strSql,
                        new SqlParameter("@command", strCommand),
                        new SqlParameter("@serialNumber", serialNumber ?? ""));
                }
            }
            catch (Exception ex)
            {
                AccessUtils.AccessUtils.Log.Error("AddUserFPToDevice: " + ex.Message, ex);
            }


            return result;
        }
    }
}
