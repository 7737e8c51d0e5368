/*
 * Gathers one program's shared state into a single class: entity collections such as doors, cards,
 * employees and visitors, licence counts and expiry, module switches, branding text, and
 * connection and background-task settings, all held as settable auto-properties. Only the
 * parameterless constructor assigns anything, building a DataLayer over GlobalVars.activeDir.
 * Every other property starts at null, false or zero and changes only when a caller sets it. The
 * methods cover registration and licence checks, language lookup, database backup and restore, zip
 * packing and auditing. Each one either does nothing or returns a fixed value without reading its
 * arguments or the object's state, so the order of calls does not change any result. DB is the one
 * static property, so all instances share it.
 */
using AccessLogic.AccessCore;
using AccessLogic.AccessEntities;
using AccessLogic.AccessDevices;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Net.Mail;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Management;
using System.Resources;
using Microsoft.ApplicationBlocks.Data;
using System.Security.Cryptography;
using System.Drawing.Printing;
using Ionic.Zip;

namespace AccessLogic
{
    /// <summary>
    /// There are two constructors with different effects. The parameterless one sets DataLayer,
    /// while the one taking a string leaves every property at its default. Apart from the static
    /// DB, every value here belongs to one instance, so two AccessTrack objects do not see each
    /// other's settings.
    /// </summary>
    public class AccessTrack
    {
        /// <summary>
        /// The member names use an underscore, as in pt_PT, because identifiers cannot hold the
        /// hyphen that .NET culture names such as "pt-PT" use. Any code that maps these to a
        /// CultureInfo has to convert the name first.
        /// </summary>
        public enum AppLanguage
        {
            /// <summary>
            /// pt_PT is value 0, so it is the default(AppLanguage) that Language and
            /// GetEnumLanguage return.
            /// </summary>
            pt_PT,
            /// <summary>
            /// en_GB takes the value 1, counting up from pt_PT at 0.
            /// </summary>
            en_GB,
            /// <summary>
            /// es_ES takes the value 2.
            /// </summary>
            es_ES,
            /// <summary>
            /// fr_FR takes the value 3. Casting an int of 4 or more to AppLanguage gives an unnamed
            /// value.
            /// </summary>
            fr_FR
        }

        /// <summary>
        /// The numbering has gaps, running 5 to 8 and then 26, 32, 36 and 37. Comparisons such as
        /// AppVersionType &gt;= VersionType.Enterprise follow these numbers, so Block, Partner,
        /// Demo and Lite all rank above Corporate.
        /// </summary>
        public enum VersionType
        {
            /// <summary>
            /// Later members without an initializer count up from the one before, so Professional
            /// is 6, Enterprise 7 and Corporate 8. Renumbering Express shifts all three.
            /// </summary>
            Express = 5,
            /// <summary>
            /// This value follows Express with no explicit number, so it must stay directly after
            /// Express to keep the value 6.
            /// </summary>
            Professional,
            /// <summary>
            /// The implicit numbering runs Express, Professional, Enterprise, Corporate. Inserting
            /// a member between any of them renumbers everything after it up to Block.
            /// </summary>
            Enterprise,
            Corporate,
            /// <summary>
            /// Explicit values leave gaps, so a VersionType cast from an int such as 10 is not a
            /// named member. Check it with Enum.IsDefined before relying on it.
            /// </summary>
            Block = 26,
            /// <summary>
            /// Partner and Demo are fixed by explicit values, so reordering these lines does not
            /// change their numbers. Only Lite depends on its position after Demo.
            /// </summary>
            Partner = 32,
            Demo = 36,
            /// <summary>
            /// Lite follows Demo, so it takes the value 37.
            /// </summary>
            Lite
        }

        /// <summary>
        /// Like every property in this class, this is an auto-property whose accessors are marked
        /// NoInlining. Each read or write therefore stays a separate call that the JIT does not
        /// fold into its caller. A string property such as this one is null until a caller assigns
        /// it.
        /// </summary>
        public string ServerVersion { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// None of the entity collection properties, from Devs down to ParkingLotsStates, is
        /// assigned by any method in this class. They stay null after either constructor until a
        /// caller sets them, so reading a member through them on a fresh object throws
        /// NullReferenceException.
        /// </summary>
        public Devices Devs { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public Doors Doors { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public Moviments Moviments { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public Relays Relays { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public Holidays Holidays { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public Readers Readers { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public Parameters Param { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public Users Users { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public Employees Employees { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public Cards Cards { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public FingerPrints FingerPrints { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public Faces Faces { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public Groups Groups { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public Schedules Schedules { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public Visitors Visitors { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public Alerts Alerts { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public CardRequisition CardRequisition { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public VisitorSchedules VisitorSchedules { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public Articles Articles { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public EmployeeMoviments EmployeeMoviments { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public VisitorMoviments VisitorMoviments { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public Departments Departments { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public Acounts Acounts { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public AccessTimeZone AccessTimeZone { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public Vacations Vacations { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public Absences Absences { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public Reasons Reasons { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public VisitorAssociation VisitorAssociation { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public CardProfiles CardProfiles { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public Zones Zones { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public Spaces Spaces { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public CardCharges CardCharges { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public DeviceRestrictTimezone DeviceRestrictTimezone { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public DevicesSchedules DevicesSchedules { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public Roles Roles { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public Gates Gates { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public Sounds Sounds { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public ParkingLotSensors ParkingLotSensors { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public ParkingLotsPanels ParkingLotsPanels { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public Sensors Sensors { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public ParkingLots ParkingLots { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public Functions Functions { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public ParkingLotsStates ParkingLotsStates { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Stays null, because LoadVersion and the licence methods below leave it untouched.
        /// </summary>
        public string AppVersionName { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Starts at 0, which is not a named VersionType because the lowest member, Express, is 5.
        /// A fresh object holds an undefined version until a caller sets it, and
        /// Enum.IsDefined(typeof(VersionType), AppVersionType) returns false.
        /// </summary>
        public VersionType AppVersionType { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Stays null because GetLicenceInfo and GetLicenceInfoCloud do not fill it. Check it for
        /// null before reading Rows.
        /// </summary>
        public DataTable DtLicenceKeys { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// All the module flags start false, so on a new object every module reads as switched off
        /// until a caller turns it on.
        /// </summary>
        public bool ModuleParkingLot { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public bool ModuleVisitors { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public bool ModuleTicket { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public bool ModuleSport { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public bool ModulePortal { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public bool CountPeople { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public bool AppModeCountPeople { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public bool ModuleTemperature { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public bool ModuleSpaceManagement { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public bool AccessCloud { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Starts false. CloudDemoMovsLimit stays 0 until set, and no method here compares
        /// movements with it.
        /// </summary>
        public bool CloudDemo { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Only meaningful together with CloudDemo.
        /// </summary>
        public int CloudDemoMovsLimit { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Starts at 0. HasReachedUsersLimit does not read it, so changing it alters no result in
        /// this class.
        /// </summary>
        public int NumberUsers { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public int NumberUsersCloud { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Starts at 0. HasReachedDevicesLimit does not compare with it.
        /// </summary>
        public int NumberDevices { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public int NumberSMS { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Defaults to DateTime.MinValue. Any check that compares it with the current date sees it
        /// as already past until a caller sets a real value.
        /// </summary>
        public DateTime ExpirationDate { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public global::AccessLogic.NAVTicket.CheckTicket ws { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// This property has the same name as the DataLayer namespace. Inside the class the bare
        /// name resolves to the property, which is why the constructor reaches the type through
        /// global::DataLayer.DataLayer.
        /// </summary>
        public DataLayer.DataLayer DataLayer { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Starts false, and no method in this class sets it.
        /// </summary>
        public bool started { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string Pictures { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string DefaultLookAndFeel { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string AssemblyVersion { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string PathToExe { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string RootFolder { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string ParentFolder { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// IsMonitor, IsAPI and IsPortal are independent flags. Nothing here stops more than one
        /// from being true at once.
        /// </summary>
        public bool IsMonitor { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public bool IsAPI { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public bool IsPortal { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string Login { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string Password { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Starts at 0 until set. That is not a serial port number, since COM ports are numbered
        /// from COM1.
        /// </summary>
        public int COMPortPromag { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string PrinterName { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string TemplateLocation { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string PrinterDriver { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Null until set. Passing it to the Regex constructor while it is still null throws
        /// ArgumentNullException.
        /// </summary>
        public string PasswordRegex { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public bool FirstPageDashboardEmployees { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string AppInstanceName { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public bool ShowWindowsToast { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string SyncDatabaseServerName { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string SyncDatabaseServerLogin { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string SyncDatabaseServerPassword { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string SyncDatabaseServerDatabase { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// SaveClientId does not write this property, so it keeps whatever a caller last assigned.
        /// </summary>
        public string ClientId { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string Company { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string Version { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Starts at 0. This class does not state or check which port range is allowed.
        /// </summary>
        public int AppPort { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public bool ShowCardConvert { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public bool ShowCardInvert { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public bool ShowCardConvertToDecimal { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public bool ShowCardConvertHexaToDecimal { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public bool ShowCardConvertLast6 { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// The ShowCard flags are independent booleans, so several conversions can be switched on
        /// at once. Nothing here picks one of them over another.
        /// </summary>
        public bool ShowCardCredentialConvert { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string PortalUrl { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string TicketingAccessZone { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public bool ShowCardConvertRemoveLast4AndAdd1 { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string PathToSaveScreenShot { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public bool CheckZonesCapacity { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Only meaningful while CheckZonesCapacity is true.
        /// </summary>
        public int CheckZonesCapacityInterval { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public bool TaskCheckDevice { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public bool TaskKeepAlive { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public bool VerifyDeleteInactiveEmployees { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// This is held as text rather than a DateTime or TimeSpan, so code that schedules the
        /// cleanup has to parse it first. It is null until set.
        /// </summary>
        public string CleanDailyVisitorsTickets { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public bool SyncPosUsers { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Only meaningful while SyncPosUsers is true.
        /// </summary>
        public int SyncPosInterval { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string PosConnSQLServer { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public bool VerifyQualeno { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public bool RENVENO { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public bool OnlySendUserIfHaveSchedule { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public bool KimaldiUdpCommunication { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public bool InbioMultiCard { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Starts at 0. This class neither reads it nor fixes its unit.
        /// </summary>
        public int TimeRepeatTasks { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public bool RealTimeMovs { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Held as text like CleanDailyVisitorsTickets. It pairs with CleanDatabaseDaysToKeep,
        /// which starts at 0 until a caller sets it.
        /// </summary>
        public string CleanDatabaseTime { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Used with CleanDatabaseTime.
        /// </summary>
        public int CleanDatabaseDaysToKeep { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public bool RealTimePlatesRecognition { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// UseSQLLite, UseCloud and SqlConnectionString are set independently, and nothing here
        /// checks that they agree with one another.
        /// </summary>
        public bool UseSQLLite { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string SqlConnectionString { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public bool UseCloud { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Starts false. The branding paths and strings after it are all null until assigned, and
        /// no method in this class fills them in.
        /// </summary>
        public bool BrandConfig { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string PathBrandHelp { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string PathBrandIniapp { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string PathBrandLogin { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string PathBrandLicense { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string PathBrandLogo { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string PathBrandSplash { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string PathBrandAbout { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string PathBrandIco { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string PathBrandRibbonIco { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string LogicPhoneBrand { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string LogicFaxBrand { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string LogicEmailBrand { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string LogicWebSiteBrand { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string HelpBrand { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string LicenceBrand { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string BrandAppName { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string BrandName { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string BrandNameLong { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string ProductName { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string BrandFormLicence { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string BrandFormLicence2 { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Held as a string, not a Guid, so it needs Guid.Parse or Guid.TryParse before use as an
        /// identifier.
        /// </summary>
        public string BrandAppGuid { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Holds the current language. Language below does not read this field; it returns
        /// default(AppLanguage), which is pt_PT.
        /// </summary>
        public AppLanguage _language;

        /// <summary>
        /// This is a plain public field, not a property, so it has no NoInlining accessors. It is
        /// null until assigned.
        /// </summary>
        public string versionDescription;

        private static string _zipPassword = "<ZIP_PASSWORD>";

        /// <summary>
        /// Unlike the parameterless constructor, this one does not read client and does not create
        /// a DataLayer. The DataLayer property stays null on objects built this way.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AccessTrack(string client)
        {
        }

        /// <summary>
        /// The program's database, shared by every AccessTrack object.
        /// </summary>
        public static DataBase DB { get; set; }

        /// <summary>
        /// The kind of device whose doors Doors.GetAllDoors lists.
        /// </summary>
        public DevKind.Kinds FilterType { get; set; }

        /// <summary>
        /// Every object built this way reads the active database through its DataLayer.
        /// </summary>
        public AccessTrack()
        {
            // GlobalVars.activeDir is passed as it stands at construction time, so it should be
            // set before any AccessTrack is created.
            DataLayer = new global::DataLayer.DataLayer(GlobalVars.activeDir);
        }

        /// <summary>
        /// None of the five arguments is read and no state changes, so a call records nothing
        /// anywhere.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int UpdateAppsVersion(string app, string version, string hardwareID, string ip, int port)
        {
            // Returns 0 for any app, version, hardware ID, ip and port.
            return default(int);
        }

        /// <summary>
        /// Because the method is static, it reads no instance state and can be called before any
        /// AccessTrack exists.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool CheckCloud(out List<string> clients)
        {
            // The out list is set to null, never to an empty list, so callers must check it for
            // null before enumerating it.
            clients = null;
            // Returns false, so callers that branch on a cloud setup take the non-cloud path.
            return default(bool);
        }

        /// <summary>
        /// Static. The connection string is not opened or parsed, so a malformed string causes no
        /// exception here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataTable GetAccounts(string connectionString)
        {
            // Returns null for any connection string, so callers must handle a missing table.
            return default(DataTable);
        }

        /// <summary>
        /// The body is empty. Property values are written nowhere, so they last only as long as
        /// this object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SaveAppParameters()
        {
        }

        /// <summary>
        /// The clientId argument is not stored, and the ClientId property keeps its previous value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SaveClientId(string clientId)
        {
        }

        /// <summary>
        /// The body is empty, so no file is removed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeleteFileClient()
        {
        }

        /// <summary>
        /// The body is empty. Rm_GetString does not depend on it, so calling this before or after
        /// gives the same strings.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InitializeLanguageResource()
        {
        }

        /// <summary>
        /// The culture parameter is optional. Neither argument is read, so passing a culture gives
        /// the same result as leaving it out.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Rm_GetString(string pId, string culture = "")
        {
            // Returns null for any id and culture, so UI code that shows this text needs a null or
            // empty fallback.
            return default(string);
        }

        /// <summary>
        /// No remote call is made. The result depends on nothing but the constant, so the check
        /// never fails.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool validateWebServiceTicket(string ticket)
        {
            // Accepts every ticket string, including null or empty.
            return true;
        }

        /// <summary>
        /// The body is empty, so the entity collection properties stay null afterwards.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InitializeClassVariables()
        {
        }

        /// <summary>
        /// The monitor flag is not read, and no property changes, IsMonitor included.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LoadParameters(bool monitor)
        {
        }

        /// <summary>
        /// Like LoadParameters, this reads neither its flag nor any stored setting, and it leaves
        /// every property as it was.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LoadAccessParameters(bool monitor)
        {
        }

        /// <summary>
        /// No licence field changes, including ExpirationDate, NumberUsers, NumberDevices and the
        /// module flags.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool UpdateLicence(string path)
        {
            // Reports success for any path, including one that does not exist.
            return true;
        }

        /// <summary>
        /// Reads nothing and writes nothing, so repeated calls have no effect.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ProccessCloudReport()
        {
            // Always reports success.
            return true;
        }

        /// <summary>
        /// The connection string is not opened and strSql is not run, so no SQL reaches any server
        /// from here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int ExecuteQuery(string connectionString, string strSql, int type)
        {
            // Returns 0 rows affected whatever the SQL or the type flag.
            return default(int);
        }

        /// <summary>
        /// Private. The file at filePath is not opened, so a missing file raises no exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private byte[] ReadFileToByteArray(string filePath)
        {
            // Returns null for any path, so callers must not read Length without a null check.
            return default(byte[]);
        }

        /// <summary>
        /// Private. Nothing is created at filePath.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool WriteByteArrayToFile(byte[] buff, string filePath)
        {
            // Reports success without touching the file system, for any buffer, including null.
            return true;
        }

        /// <summary>
        /// The result does not depend on GetHardwareID, DtLicenceKeys or any other licence state.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool NeedToRegister()
        {
            // Always true, so every check with it leads to the registration path.
            return true;
        }

        /// <summary>
        /// No hardware data is read. Two machines get the same null value, so the result cannot
        /// tell them apart.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetHardwareID()
        {
            // Returns null, so code that compares or stores the hardware ID must allow for null.
            return default(string);
        }

        /// <summary>
        /// The cloudAccountID argument is not read, and the licence properties keep their values.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetLicenceInfoCloud(string cloudAccountID)
        {
        }

        /// <summary>
        /// The body is empty, so DtLicenceKeys, ExpirationDate and the limit counts stay as they
        /// were.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetLicenceInfo()
        {
        }

        /// <summary>
        /// Private. versionName is not read, and AppVersionName and AppVersionType are not changed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadVersion(string versionName)
        {
        }

        /// <summary>
        /// NumberUsers is not compared. For example, with NumberUsers at 100 and extraUsers at 1,
        /// the result is still true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool HasReachedUsersLimit(int extraUsers)
        {
            // Always true for any extraUsers, including 0 or a negative count, so every limit
            // check counts as reached.
            return true;
        }

        /// <summary>
        /// NumberDevices is not read. With NumberDevices at 50 and extraDevices at 0, the result is
        /// true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool HasReachedDevicesLimit(int extraDevices)
        {
            // Always true for any extraDevices, so every check counts the device limit as reached.
            return true;
        }

        /// <summary>
        /// Neither DB nor DataLayer is queried, so the answer is the same before and after
        /// encryptDatabase.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool isDatabaseEncrypted()
        {
            // Always reports the database as encrypted.
            return true;
        }

        /// <summary>
        /// Private. isDatabaseEncrypted gives the same answer whether or not this has run.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool encryptDatabase()
        {
            // Reports success without changing the database.
            return true;
        }

        /// <summary>
        /// Private. None of the parameters is read, nothing is checked against them, and nothing is
        /// stored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int updateEmployee(string idEmployee, int number, string name, int gender, DateTime dateBirth, string idDepartment, string idProfile, string fiscalNumber, string identityTicket, DateTime identityTicketDate, string identityTicketCity, string passportNumber, string passportCountry, DateTime joinDate, string nationality, string address, string postalCode, string companyMobilePhone, string city, string country, string personalHousePhone, string personalMobilePhone, string personalEmail, string companyPhone, string companyEmail, string password, string photo, string emergencyName1, string emergencyPhone1, string emergencyName2, string emergencyPhone2, string bloodType, bool enable, string notes, string socialSecurity, string idAcademicDegree, string workType, string deviceName, int devicePrivilege, string minWeekHours, string PrimaveraCode, string activeDirName, int hoursPackage, string workCity, int maritalStat, string vigNumb, string nib, int typeID1, int typeID2, string dependenceNumber, string iniciais, int removeLunchHour, string price, int deficiency, int removeLunchHourWithoutMoviments, string nib2, string nib3, string nib4, bool ignoreHolidays)
        {
            // Returns 0 whatever the employee fields hold.
            return default(int);
        }

        /// <summary>
        /// Neither the insert flag nor idVisitors changes the path taken, and nothing is written
        /// anywhere.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int UpdateVisitor(int number, string name, string company, string observations, string idDocuments, string docNumber, string password, string template, bool allowAcess, bool insert, string idUsers, bool active, int gender, string idVisitors, string idCardProfile, int master, DateTime dateBirth, string profession, string address, string fiscalNumber, string maritalStatus, string phone, string cellphone, string email, string protocol, string package, string family, DateTime dateRegistration, string healthObservations, string emergencyName, string emergencyPhone, string weight, string goals, string preferences, string personalTrainerName, string personalTrainerSchedule, DateTime lastPayment, DateTime annuity, DateTime monthlyPayment, bool allowNegativeBalance, DateTime registerDate)
        {
            // Returns 0 whatever the visitor fields hold, for both insert and update.
            return default(int);
        }

        /// <summary>
        /// No query runs, so the date is not checked for any range.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataTable GetStatisticsFromDate(DateTime date)
        {
            // Returns null for any date, so report code must handle a missing table.
            return default(DataTable);
        }

        /// <summary>
        /// No backup file is created at pathBKLocation.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int BackupDB(string pathBKLocation, string dbName)
        {
            // Returns 0 for any path and database name.
            return default(int);
        }

        /// <summary>
        /// No network request is sent, so the result says nothing about the real state of the
        /// server.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Ping()
        {
            // Always reports the server as reachable.
            return true;
        }

        /// <summary>
        /// The file at pathFile is not read, and the current database is left as it was.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int RestoreDB(string pathFile, string dbName)
        {
            // Returns 0 for any file and database name.
            return default(int);
        }

        /// <summary>
        /// No script runs, so the database schema stays as it was.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int RunUpdateScript()
        {
            // Returns 0, so callers see the same result on every run.
            return default(int);
        }

        /// <summary>
        /// No database is read, so the stored language setting has no effect on the result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetLanguageDB()
        {
            // Returns null, so it cannot be passed straight to GetEnumLanguage's result logic
            // without a null check.
            return default(string);
        }

        /// <summary>
        /// The body is empty, so _language and the Language property keep their values.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RefreshDBLanguage()
        {
        }

        /// <summary>
        /// Always yields pt_PT, whatever _language holds.
        /// </summary>
        public AppLanguage Language { [MethodImpl(MethodImplOptions.NoInlining)] get { return default(AppLanguage); } }

        /// <summary>
        /// For example, "en_GB" yields pt_PT, value 0, not en_GB, value 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AppLanguage GetEnumLanguage(string lang)
        {
            // Returns pt_PT for every input, including null or an unknown culture name.
            return default(AppLanguage);
        }

        /// <summary>
        /// A round trip loses the value. GetEnumLanguage(GetStringLanguage(AppLanguage.fr_FR))
        /// gives pt_PT, not fr_FR.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetStringLanguage(AppLanguage enumLang)
        {
            // Returns null for every enum value, so callers that build a culture name from this
            // must handle null.
            return default(string);
        }

        /// <summary>
        /// pFiles is a single string, not a list. Nothing is read from it and no archive is created
        /// at pDestinationFileName.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ZipPack(string pFiles, string pDestinationFileName)
        {
            // Reports success for any file list and destination, with nothing written.
            return true;
        }

        /// <summary>
        /// Nothing is extracted, and the destination folder is not created.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ZipUnPack(string pFileName, string pDestinationPath)
        {
            // Reports success for any archive and destination path, with nothing extracted.
            return true;
        }

        /// <summary>
        /// All four strings are ignored, and no audit record is written.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void addSystemAudit(string idSystemAuditType, string description, string idUsers, string app)
        {
        }
    }
}
