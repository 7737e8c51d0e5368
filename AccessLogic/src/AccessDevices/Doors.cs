/*
 * Represents one door of an access device and gathers the queries and data-layer calls for doors,
 * door types and the employees and visitors assigned to them. LoadDoor fills the instance from a
 * joined query by column position. LoadEmpDoors and LoadVisDoors build maps from each door id of a
 * device to whether a given person is allocated to it. Reads run formatted SQL through
 * DB.ExecuteInTransactionReturnDataTable with text arguments passed through EscapeSqlText, and
 * each write opens a new DataLayerExecute. LoadAllDoorTypes must run before GetNrDoorTypeById, and
 * IdDoor must be set before LoadParkingLotDoorSensors.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using AccessLogic.AccessCore;
using DeviceConnections;

namespace AccessLogic.AccessDevices
{
    [LicenseProvider(typeof(IntelliLockLicenseProvider))]
    public class Doors : AccessTrack
    {
        public enum DoorMovType
        {
            IN_OUT = 1,
            IN = 2,
            OUT = 3
        }

        #region SQL Statments
        /// <summary>
        /// {0} takes the door id and {1} an optional extra condition placed before ORDER BY; an
        /// empty {1} lists every employee row of the door.
        /// </summary>
        string SQL_GET_ALL_Employee_In_Door = "SELECT * FROM EmployeeDoors WHERE EmployeeDoors.idDoor = '{0}' {1} ORDER BY EmployeeDoors.idEmployee";

        /// <summary>
        /// {0} takes the device id and {1} the employee id; doors with a deletedAt value are left
        /// out.
        /// </summary>
        string SQL_GET_Doors_Employee= "SELECT Doors.* FROM Doors INNER JOIN EmployeeDoors ON EmployeeDoors.idDoor = Doors.idDoor WHERE Doors.idDevices = '{0}' AND EmployeeDoors.idEmployee = '{1}' AND Doors.deletedAt IS NULL ORDER BY Doors.doorName";

        /// <summary>
        /// {0} takes a condition ending in AND, which GetAllDoors chooses from FilterType, and {1}
        /// takes the device id.
        /// </summary>
        string SQL_GET_ALL_Doors= "SELECT * FROM Doors WHERE {0} Doors.idDevices = '{1}' AND Doors.deletedAt IS NULL ORDER BY Doors.doorName";

        // Doors.* is columns 0-13, the relay 14-18, the door type 19-22 (number 21) and the deny relay
        // 23-27 (number 25), as LoadDoor reads them.
        string SQL_GET_DOOR= "SELECT Doors.*, Relays.*, DoorTypes.*, RelaysDeny.* FROM Doors " +
                             "INNER JOIN Relays ON Relays.idRelay = Doors.idRelay " +
                             "INNER JOIN DoorTypes ON DoorTypes.idDoorType = Doors.idDoorType " +
                             "INNER JOIN Relays AS RelaysDeny ON RelaysDeny.idRelay = Doors.idRelayDeny WHERE Doors.idDoor = '{0}'";

        /// <summary>
        /// Column 0 of each row is the door type id and column 2 its number, as GetNrDoorTypeById
        /// reads them.
        /// </summary>
        string SQL_GET_ALL_DoorTypes= "SELECT * FROM DoorTypes ORDER BY number";

        /// <summary>
        /// {0} takes the visitor id; the result covers doors of every device, except those with a
        /// deletedAt value.
        /// </summary>
        string SQL_GET_VISITOR_DOOR= "SELECT Doors.* FROM Doors INNER JOIN VisitorDoors ON VisitorDoors.idDoor = Doors.idDoor WHERE VisitorDoors.idVisitor = '{0}' AND Doors.deletedAt IS NULL ORDER BY Doors.doorName";

        string SQL_GET_EMPLOYEE_DOORS= "";

        #endregion

        #region Global Vars
        private string _idDoor = "";
        private string _idDoorType = "";
        /// <summary>
        /// Numeric fields start at 1, so an instance that was never loaded reports door type,
        /// reader, relay, deny relay and release time 1.
        /// </summary>
        private int _doorTypeNumber = 1;
        private string _doorTypeName = "";
        private string _doorTypeDescription = "";
        private string _idReader = "";
        private int _readerNumber = 1;
        /// <summary>
        /// LoadDoor does not fill reader or relay names, descriptions or numbers, nor RelayNumber,
        /// so these keep their defaults unless set through the properties.
        /// </summary>
        private string _readerName = "";
        private string _readerDescription = "";
        private string _idRelay = "";
        private int _relayNumber = 1;
        private int _relayDenyNumber = 1;
        private string _relayName = "";
        private string _relayDescription = "";
        private string _idDevices = "";
        private int _releaseTime = 1;
        private bool _active = true;
        /// <summary>
        /// _movimentType is filled from column 7 by LoadDoor; _doorMovimentType is only changed
        /// through its property.
        /// </summary>
        private string _doorMovimentType = "";
        private string _movimentType = "";
        private string _doorName;
        /// <summary>
        /// Cache filled by LoadAllDoorTypes; GetNrDoorTypeById searches it and returns 1 while it
        /// is null.
        /// </summary>
        private DataTable _dtDoorTypes;
        /// <summary>
        /// After LoadEmpDoors or LoadVisDoors, these map each door id string of the device to a
        /// bool allocation flag. They are null until InitializeThisClassVariables or a load sets
        /// them.
        /// </summary>
        private Hashtable _listEmpDoors;
        private Hashtable _listVisDoors;
        /// <summary>
        /// Null until InitializeThisClassVariables runs; LoadParkingLotDoorSensors passes the field
        /// itself by ref, so the called code can fill or replace it.
        /// </summary>
        private ParkingLotSensorsCollection _parkingLotDoorSensorsList;
        #endregion

        #region Public
        public string DoorName
        {
            get
            {
                return _doorName;
            }

            set
            {
                _doorName = value;
            }
        }

        public Hashtable ListVisDoors
        {
            get
            {
                return _listVisDoors;
            }

            set
            {
                _listVisDoors = value;
            }
        }

        public bool Active
        {
            get
            {
                return _active;
            }

            set
            {
                _active = value;
            }
        }

        public string DoorMovimentType
        {
            get
            {
                return _doorMovimentType;
            }

            set
            {
                _doorMovimentType = value;
            }
        }

        public string DoorTypeDescription
        {
            get
            {
                return _doorTypeDescription;
            }

            set
            {
                _doorTypeDescription = value;
            }
        }

        public string DoorTypeName
        {
            get
            {
                return _doorTypeName;
            }

            set
            {
                _doorTypeName = value;
            }
        }

        public int DoorTypeNumber
        {
            get
            {
                return _doorTypeNumber;
            }

            set
            {
                _doorTypeNumber = value;
            }
        }

        public DataTable DtDoorTypes
        {
            get
            {
                return _dtDoorTypes;
            }

            set
            {
                _dtDoorTypes = value;
            }
        }

        public string IdDevices
        {
            get
            {
                return _idDevices;
            }

            set
            {
                _idDevices = value;
            }
        }

        public string IdDoor
        {
            get
            {
                return _idDoor;
            }

            set
            {
                _idDoor = value;
            }
        }

        public string IdDoorType
        {
            get
            {
                return _idDoorType;
            }

            set
            {
                _idDoorType = value;
            }
        }

        public string IdReader
        {
            get
            {
                return _idReader;
            }

            set
            {
                _idReader = value;
            }
        }

        public string IdRelay
        {
            get
            {
                return _idRelay;
            }

            set
            {
                _idRelay = value;
            }
        }

        public Hashtable ListEmpDoors
        {
            get
            {
                return _listEmpDoors;
            }

            set
            {
                _listEmpDoors = value;
            }
        }

        public string ReaderDescription
        {
            get
            {
                return _readerDescription;
            }

            set
            {
                _readerDescription = value;
            }
        }

        public string ReaderName
        {
            get
            {
                return _readerName;
            }

            set
            {
                _readerName = value;
            }
        }

        public int ReaderNumber
        {
            get
            {
                return _readerNumber;
            }

            set
            {
                _readerNumber = value;
            }
        }

        public string RelayDescription
        {
            get
            {
                return _relayDescription;
            }

            set
            {
                _relayDescription = value;
            }
        }

        public string RelayName
        {
            get
            {
                return _relayName;
            }

            set
            {
                _relayName = value;
            }
        }

        public int RelayNumber
        {
            get
            {
                return _relayNumber;
            }

            set
            {
                _relayNumber = value;
            }
        }

        public int RelayDenyNumber
        {
            get
            {
                return _relayDenyNumber;
            }

            set
            {
                _relayDenyNumber = value;
            }
        }
        public int ReleaseTime
        {
            get
            {
                return _releaseTime;
            }

            set
            {
                _releaseTime = value;
            }
        }

        /// <summary>
        /// 1-Entrada -> 2000-PORTA DE ENTRADA
        /// 2-Saída -> 3001-PORTA DE SAIDA
        /// 3-Desconhecido -> 3011 - PORTA DE SAIDA (VISIONAMENTO)
        /// </summary>
        public string MovimentType
        {
            get
            {
                return _movimentType;
            }

            set
            {
                _movimentType = value;
            }
        }

        /// <summary>
        /// Read-only; the collection changes only through InitializeThisClassVariables and
        /// LoadParkingLotDoorSensors.
        /// </summary>
        public ParkingLotSensorsCollection ParkingLotDoorSensorsList
        {
            get { return _parkingLotDoorSensorsList; }
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Replaces both door maps and the sensor collection with new empty instances, dropping
        /// anything loaded before.
        /// </summary>
        public void InitializeThisClassVariables()
        {
            ListEmpDoors = new Hashtable();
            ListVisDoors = new Hashtable();
            _parkingLotDoorSensorsList = new ParkingLotSensorsCollection();
        }

        /// <summary>
        /// Gets the employee's allocated door ids for the device as comma-separated text, lists all
        /// the device's doors, then flags each door. With doors 4, 5 and 6 and allocated text
        /// "4,6", ListEmpDoors becomes {4: true, 5: false, 6: true}. Doors excluded by the current
        /// FilterType never appear, since GetAllDoors filters on Control.
        /// </summary>
        public void LoadEmpDoors(string idEmp, string idDevice)
        {
            string allocatedDoors = DbDoors.GetDeviceDoors(GlobalVars.activeDir, idEmp, idDevice, AccessTrack.DB);
            Hashtable deviceDoors = GetHashTableDoorsOfDevice(idDevice);
            ListEmpDoors = GetDeviceDoors(deviceDoors, allocatedDoors);
        }

        /// <summary>
        /// Same steps as LoadEmpDoors, but for a visitor, storing the map in ListVisDoors.
        /// </summary>
        public void LoadVisDoors(string idVisitor, string idDevice)
        {
            string allocatedDoors = DbDoors.GetVisitorDoors(GlobalVars.activeDir, idVisitor, idDevice, AccessTrack.DB);
            Hashtable deviceDoors = GetHashTableDoorsOfDevice(idDevice);
            ListVisDoors = GetDeviceDoors(deviceDoors, allocatedDoors);
        }

        /// <summary>
        /// Devolve as portas de um dispositivo
        /// </summary>
        /// <param name="idDevices">Dispositivo</param>
        public Hashtable GetHashtableOfDoors(string idDevices)
        {
            Hashtable hdoors = new Hashtable();

            if (idDevices != "")
            {
                DataTable dt = GetAllDoors(idDevices);

                foreach (DataRow dataRow in dt.Rows)
                {
                    hdoors.Add(dataRow[0].ToString(), DoorName);
                }
            }

            return hdoors;
        }

        /// <summary>
        /// Filtra as portas chave de um dispositivo para as portas deste
        /// </summary>
        /// <param name="deviceDoors">Portas do dispositivo</param>
        /// <param name="id">Portas chave alocadas no dispositivo</param>
        public Hashtable GetDeviceDoors(Hashtable deviceDoors, string id)
        {
            // Changes and returns the same table that was passed in; no copy is made. The keys are
            // copied into a list first because assigning through the indexer while enumerating
            // Keys would invalidate the enumerator.
            foreach (string idDoor in new ArrayList(deviceDoors.Keys))
            {
                // id holds the allocated door ids separated by commas; only a whole id matches.
                if (Array.IndexOf(id.Split(','), idDoor) > -1)
                {
                    // Matching compares whole strings, so the text "4, 6" does not flag door 6,
                    // because its piece is " 6". A null id throws here as soon as the table has
                    // any key.
                    deviceDoors[idDoor] = true;
                }
                else
                {
                    deviceDoors[idDoor] = false;
                }
            }

            return deviceDoors;
        }

        /// <summary>
        /// Door type numbers 1 to 6 each map to one enum member; any other number, including 0,
        /// falls back to the same member as 1.
        /// </summary>
        public static DeviceConnection.DoorTypeKimaldi GetEnumDoorType(int doorTypeNumber)
        {
            switch (doorTypeNumber)
            {
                case 1:
                    return DeviceConnection.DoorTypeKimaldi.UNIDIRECCIONAL_FINGERPRINT_KEYBOARD;
                case 2:
                    return DeviceConnection.DoorTypeKimaldi.UNIDIRECCIONAL_WIEGAND_KEYBOARD;
                case 3:
                    return DeviceConnection.DoorTypeKimaldi.BIDIRECCIONAL_FINGERPRINT_KEYBOARD;
                case 4:
                    return DeviceConnection.DoorTypeKimaldi.BIDIRECCIONAL_WIEGAND_KEYBOARD;
                case 5:
                    return DeviceConnection.DoorTypeKimaldi.UNIDIRECCIONAL_MIFARE_KEYBOARD;
                case 6:
                    return DeviceConnection.DoorTypeKimaldi.BIDIRECCIONAL_MIFARE_KEYBOARD;
                default:
                    return DeviceConnection.DoorTypeKimaldi.UNIDIRECCIONAL_FINGERPRINT_KEYBOARD;
            }
        }

        public void LoadAllDoorTypes()
        {
            DtDoorTypes = GetAllDoorTypes();
        }

        /// <summary>
        /// Returns the column 2 value of the first row whose column 0 text equals idDoorType. With
        /// no cached table or no match the result is 1, and an empty or non-numeric number column
        /// throws FormatException.
        /// </summary>
        public int GetNrDoorTypeById(string idDoorType)
        {
            int doorTypeNumber = 1;
            if (DtDoorTypes != null)
            {
                foreach (DataRow dr in DtDoorTypes.Rows)
                {
                    if (idDoorType == dr.ItemArray.GetValue(0).ToString())
                    {
                        doorTypeNumber = Convert.ToInt32(dr.ItemArray.GetValue(2).ToString());
                        break;
                    }
                }
            }
            return doorTypeNumber;
        }

        /// <summary>
        /// Columns are read by position, so a change to the column count or order of Doors, Relays
        /// or DoorTypes shifts every index used here. With no rows the fields are untouched and
        /// false is returned; if several rows came back, the last one's values remain. A null
        /// numeric column becomes empty text and throws FormatException, and Active accepts only
        /// "True" or "False", in any case.
        /// </summary>
        public bool LoadDoor(String idDoors)
        {
            DataTable dtDoor = GetDoor(idDoors);
            bool loaded = false;
            foreach (DataRow dataRow in dtDoor.Rows)
            {
                IdDoor = dataRow.ItemArray.GetValue(0).ToString();
                IdDoorType = dataRow.ItemArray.GetValue(1).ToString();
                DoorTypeNumber = Convert.ToInt32(dataRow.ItemArray.GetValue(21).ToString());
                IdReader = dataRow.ItemArray.GetValue(2).ToString();
                IdRelay = dataRow.ItemArray.GetValue(3).ToString();
                RelayDenyNumber = Convert.ToInt32(dataRow.ItemArray.GetValue(25).ToString());
                IdDevices = dataRow.ItemArray.GetValue(4).ToString();
                ReleaseTime = Convert.ToInt32(dataRow.ItemArray.GetValue(5).ToString());
                Active = Convert.ToBoolean(dataRow.ItemArray.GetValue(6).ToString());
                MovimentType = DataLayer.GetValue(dataRow.ItemArray.GetValue(7));
                DoorName = DataLayer.GetValue(dataRow.ItemArray.GetValue(8));
                loaded = true;
            }
            return loaded;
        }

        public void LoadParkingLotDoorSensors()
        {

            // Only IdDoor identifies the door here, so it must already be set, for example by
            // LoadDoor.
            MovDoors md = new MovDoors(AccessTrack.DB);

            md.GetDoorSensors(IdDoor, ref _parkingLotDoorSensorsList);
        }
        #endregion
        
        #region Private Methods
        private Hashtable GetHashTableDoorsOfDevice(string idDevice)
        {
            Hashtable hdoors = new Hashtable();

            if (idDevice != "")
            {
                DataTable dt = GetAllDoors(idDevice);

                foreach (DataRow dataRow in dt.Rows)
                {
                    hdoors.Add(dataRow[0].ToString(), DoorName);
                }
            }

            return hdoors;
        }

        /// <summary>
        /// The query uses inner joins, so a door whose relay, door type or deny relay row is
        /// missing returns no rows and LoadDoor reports false. Doors with a deletedAt value are not
        /// filtered out here.
        /// </summary>
        private DataTable GetDoor(string idDoor)
        {
            return DB.ExecuteInTransactionReturnDataTable(String.Format(SQL_GET_DOOR, EscapeSqlText(idDoor))).Tables[0];
        }

        /// <summary>
        /// Doubles single quotes so the value stays inside one '...' literal, turning a'b into
        /// a''b; null becomes an empty string.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            return (value ?? "").Replace("'", "''");
        }
        #endregion

        #region Public Acess Methods

        public DataTable GetEmployeeDoors(string idEmp, string idDevice)
        {
            // The template takes the device id first and the employee id second, the reverse of
            // this method's parameter order.
            return DB.ExecuteInTransactionReturnDataTable(String.Format(SQL_GET_Doors_Employee, EscapeSqlText(idDevice), EscapeSqlText(idEmp))).Tables[0];
        }

        public DataTable GetAllDoors(string idDevices)
        {
            // When FilterType is DevKind.Kinds.B1 only doors with Control = 1 are returned,
            // otherwise only those with Control <> 1. Doors whose Control is NULL match neither
            // condition in SQL.
            return DB.ExecuteInTransactionReturnDataTable(String.Format(SQL_GET_ALL_Doors, FilterType == DevKind.Kinds.B1 ? "Doors.Control = 1  AND " : "Doors.Control <> 1  AND ", EscapeSqlText(idDevices))).Tables[0];
        }

        public DataTable GetAllDoorTypes()
        {
            return DB.ExecuteInTransactionReturnDataTable(SQL_GET_ALL_DoorTypes).Tables[0];
        }

        /// <summary>
        /// Apaga todas as portas que estão associadas a um device 
        /// </summary>
        /// <param name="idDevices">Id do device</param>
        /// <returns>Retorna o número de linhas afectadas</returns>
        public int DelDoors(string idDevices)
        {
            int rowsAff = 0;
            // Like the other write methods below, this opens a new DataLayerExecute for the active
            // directory and schema and returns the count that call reports.
            IDataLayerExecute exe = new DataLayerExecute(GlobalVars.activeDir, AccessTrack.DB.Schema.SchemaName);

            rowsAff = exe.DelDoors(idDevices);

            return rowsAff;
        }

        /// <summary>
        /// Activa/Desactiva as portas que estão associadas a um device como Activas/Inactivas
        /// </summary>
        /// <param name="idDevices">Id do device</param>
        /// <param name="active">Se true activa else Desactiva</param>
        /// <returns>Retorna o número de linhas afectadas</returns>
        public int ActivateDoors(string idDevices, bool active)
        {
            int rowsAff = 0;
            IDataLayerExecute exe = new DataLayerExecute(GlobalVars.activeDir, AccessTrack.DB.Schema.SchemaName);

            rowsAff = exe.ActivateDoors(idDevices, active);

            return rowsAff;
        }

        /// <summary>
        /// Apaga as portas associadas a um device de acesso 
        /// </summary>
        /// <param name="idDevices">Id do device</param>
        /// <returns>Retorna o número de linhas afectadas</returns>
        public int DeAssociateDeviceDoors(string idDevices)
        {
            int rowsAff = 0;
            IDataLayerExecute exe = new DataLayerExecute(GlobalVars.activeDir, AccessTrack.DB.Schema.SchemaName);

            rowsAff = exe.DeAssociateDeviceDoors(idDevices);

            return rowsAff;
        }
        
        /// <summary>
        /// Adiciona uma porta ao device de acesso 
        /// </summary>
        /// <param name="idDoorType">Id do DoorType da porta</param>
        /// <param name="idReader">Id do Reader da porta</param>
        /// <param name="idRelay">Id do Relay da porta</param>
        /// <param name="idDevices">Id do device de acesso</param>
        /// <param name="releaseTime">Release Time da porta</param>
        /// <returns>Retorna o número de linhas afectadas</returns>
        public int AddDoor(string idDoorType, string idReader, string idRelay, string idDevices, int releaseTime, string idDoorMovimentType, string doorName, string idRelayDeny)
        {
            int rowsAff = 0;
            IDataLayerExecute exe = new DataLayerExecute(GlobalVars.activeDir, AccessTrack.DB.Schema.SchemaName);

            // The movement type id, door name and deny relay id go to the data layer in the same
            // order as the parameters.
            rowsAff = exe.AddDoor(idDoorType, idReader, idRelay, idDevices, releaseTime, idDoorMovimentType, doorName, idRelayDeny);

            return rowsAff;
        }

        /// <summary>
        /// Retorna os empregados que têm acesso a uma determinada porta
        /// </summary>
        /// <param name="idDoor">Id da porta</param>
        /// <returns>DataTable com o resultado</returns>
        public DataTable GetUsersInDoor(string idDoor)
        {
            // An empty second argument adds no extra condition, so every employee row of the door
            // is listed.
            return DB.ExecuteInTransactionReturnDataTable(String.Format(SQL_GET_ALL_Employee_In_Door, EscapeSqlText(idDoor), "")).Tables[0];
        }

        public DataTable GetEmployeesInDoors(string idDoor, string idEmployee)
        {
            // The condition that DataLayerHelper.AppendSQLAndString builds from idEmployee fills
            // the {1} slot before ORDER BY.
            return DB.ExecuteInTransactionReturnDataTable(String.Format(SQL_GET_ALL_Employee_In_Door, EscapeSqlText(idDoor), DataLayerHelper.AppendSQLAndString(idEmployee, "EmployeeDoors.idEmployee "))).Tables[0];
        }

        /// <summary>
        /// Apaga os employees de uma determinada porta
        /// </summary>
        /// <param name="idEmployee">Id do employee</param>
        /// <param name="idDoor">Id da porta</param>
        /// <returns>Retorna o número de linhas afectadas</returns>
        public int DelUserInDoor(string idEmployee, string idDoor)
        {
            int rowsAff = 0;
            IDataLayerExecute exe = new DataLayerExecute(GlobalVars.activeDir, AccessTrack.DB.Schema.SchemaName);

            // Takes the employee id first, while AddEmployeeToDoor takes the door id first, so
            // check the argument order when switching between them.
            rowsAff = exe.DelUserInDoor(idEmployee, idDoor);

            return rowsAff;
        }

        /// <summary>
        /// Adiciona um employee a uma porta
        /// </summary>
        /// <param name="idEmployee">Id do employee</param>
        /// <param name="idDoor">Id da porta</param>
        /// <returns>Retorna o número de linhas afectadas</returns>
        public int AddEmployeeToDoor(string idDoor, string idEmployee)
        {
            int rowsAff = 0;
            IDataLayerExecute exe = new DataLayerExecute(GlobalVars.activeDir, AccessTrack.DB.Schema.SchemaName);

            rowsAff = exe.AddEmployeeToDoor(idDoor, idEmployee);

            return rowsAff;
        }

        /// <summary>
        /// Adiciona um visitante a uma porta
        /// </summary>
        /// <param name="idVisitor">Id do visitante</param>
        /// <param name="idDoor">Id da porta</param>
        /// <returns>Retorna o número de linhas afectadas</returns>
        public int AddVisitorToDoor(string idVisitor, string idDoor)
        {
            int rowsAff = 0;
            IDataLayerExecute exe = new DataLayerExecute(GlobalVars.activeDir, AccessTrack.DB.Schema.SchemaName);

            rowsAff = exe.AddVisitorToDoor(idVisitor, idDoor);

            return rowsAff;
        }

        /// <summary>
        /// Retorna os visitantes que têm acesso a uma determinada porta
        /// </summary>
        /// <param name="idDoor">Id da porta</param>
        /// <returns>DataTable com o resultado</returns>
        public DataTable GetVisitorsInDoor(string idDoor)
        {
            // Passes idDoor as an SQL parameter instead of using EscapeSqlText, so quotes need no
            // doubling; null is sent as an empty string.
            return DB.ExecuteInTransactionReturnDataTable("SELECT * FROM VisitorDoors WHERE idDoor = @idDoor ORDER BY idVisitor", new SqlParameter("@idDoor", idDoor ?? "")).Tables[0];
        }

        /// <summary>
        /// Apaga os visitantes de uma determinada porta
        /// </summary>
        /// <param name="idVisitor">Id do visitante</param>
        /// <param name="idDoor">Id da porta</param>
        /// <returns>Retorna o número de linhas afectadas</returns>
        public int DelVisitorInDoor(string idVisitor, string idDoor)
        {
            int rowsAff = 0;
            IDataLayerExecute exe = new DataLayerExecute(GlobalVars.activeDir, AccessTrack.DB.Schema.SchemaName);

            rowsAff = exe.DelVisitorInDoor(idVisitor, idDoor);

            return rowsAff;
        }

        /// <summary>
        /// Apaga os visitantes de todas as portas
        /// </summary>
        /// <param name="idVisitor">Id do visitante</param>
        /// <returns>Retorna o número de linhas afectadas</returns>
        public int DelVisitorInDoor(string idVisitor)
        {
            int rowsAff = 0;
            IDataLayerExecute exe = new DataLayerExecute(GlobalVars.activeDir, AccessTrack.DB.Schema.SchemaName);

            // Passes only idVisitor to the data layer, unlike the two-argument overload above.
            rowsAff = exe.DelVisitorInDoor(idVisitor);

            return rowsAff;
        }

        /// <summary>
        /// Retorna as portas que são acessiveis por um visitante
        /// </summary>
        /// <param name="idVisitor">Id do visitante</param>
        /// <param name="idDoor">Id da porta</param>
        /// <returns>DataTable com o resultado</returns>
        public DataTable GetVisitorsDoors(string idVisitor, string idDoor)
        {
            return DB.ExecuteInTransactionReturnDataTable(String.Format(SQL_GET_VISITOR_DOOR, EscapeSqlText(idVisitor))).Tables[0];
        }

        public DataTable GetVisitorsDoors(string idVisitor)
        {
            // Lists the visitor's doors across all devices, except those with a deletedAt value,
            // ordered by door name.
            return DB.ExecuteInTransactionReturnDataTable(String.Format(SQL_GET_VISITOR_DOOR, EscapeSqlText(idVisitor))).Tables[0];
        }
        #endregion
    }
}
