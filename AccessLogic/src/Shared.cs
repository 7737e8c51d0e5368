using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Reflection;
using System.Runtime;
using System.Runtime.CompilerServices;
using AccessLogic.AccessDevices;
using AccessLogic.AccessEntities;

namespace AccessLogic
{
    /// <summary>
    /// Shared functions and properties for Access Logic assembly
    /// </summary>
    [LicenseProvider(typeof(Accesslogicwin))]
    public static class Shared
    {
        /// <summary>
        /// Puts a command on the Users Queue
        /// </summary>
        /// <param name="clientId">Client Id</param>
        /// <param name="idUser">Logged User Id</param>
        /// <param name="idDevice">Device ID</param>
        /// <param name="enrollNumber">Employee Number</param>
        /// <param name="hasPassword">Employee has password?</param>
        /// <param name="hasCard">Employee has card?</param>
        /// <param name="hasFingerPrint">Employee has fingerprints?</param>
        /// <param name="hasFace">Employee has face biometry?</param>
        /// <param name="hasAccess">Is Employee able to access?</param>
        /// <param name="privilege">Permissions level for Employee</param>
        /// <param name="doorsInBio">Number of Doors in Device</param>
        /// <param name="hasPalm">Does Employee has palm biometry?</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SendUsersCommand(string clientId, string idUser, string idDevice, int enrollNumber, bool hasPassword, bool hasCard, bool hasFingerPrint, bool hasFace, bool hasAccess, int privilege, int doorsInBio, bool hasPalm, bool sendPassword, bool sendCard, bool sendFingerPrint, bool sendFace, bool sendPalm, bool sendVisibleLight, bool sendBioPhoto)
        {
        }

        /// <summary>
        /// Assing schedules to given employees, visitors or groups.
        /// </summary>
        /// <param name="clientId">Client Id</param>
        /// <param name="idUser">Logged User Id</param>
        /// <param name="option">Type of assignment</param>
        /// <param name="idTimeZone">Schedule ID</param>
        /// <param name="listDevices">Devices List</param>
        /// <param name="listEmployeesVisitorsOrGroups">Employees, Visitors or Groups List</param>
        /// <param name="startDate">Custom Work Schedule start date</param>
        /// <param name="endDate">Custom Work Schedule final date</param>
        /// <param name="withoutEndDate">Is Custom Work Schedule has not a end date</param>
        /// <param name="syncToDevices">Is to synchronize Devices to update data</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Int32 AssignSchedulesToEmployeesVisitorsOrGroups(string clientId, string idUser, 
            Int32 option, string idTimeZone, Dictionary<string, int> listDevices, List<string> listEmployeesVisitorsOrGroups, DateTime startDate, DateTime endDate, bool withoutEndDate, bool syncToDevices)
        {
            // The returned count is always 0 whatever lists or dates are given, so callers cannot
            // use it to confirm that any assignment was stored.
            return 0;
        }

        /// <summary>
        /// Checks a QR Code for a given employee
        /// </summary>
        /// <param name="clientId">Client ID</param>
        /// <param name="idEmployees">Employee ID</param>
        /// <param name="date">Date and Time of access</param>
        /// <param name="qrCodeNumber">QR Code Number</param>
        /// <param name="idUser">User ID</param>
        /// <param name="idDeviceControl">Device which read code</param>
        /// <param name="dbAuxTables">Pointer to AllAuxTables Data Table class</param>
        /// <param name="dbEmployees">Pointer to Employees Data Table class</param>
        /// <param name="dbMoviments">Pointer to Moviments Data Table</param>
        /// <param name="dbDevices">Pointer to Devices Data Table</param>
        /// <param name="idDevicesToUnlock">Returns the ID of the Devices to unlocking</param>
        /// <param name="relayToUnlock">Returns the ID of the Relay to unlocking</param>
        /// <param name="inOutStatus">In Out Status</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataTable CheckEmployeeQRCode(string clientId, string idEmployees, DateTime date, string qrCodeNumber, string idUser, string idDeviceControl,
            AllAuxTables dbAuxTables, Employees dbEmployees, Moviments dbMoviments, Devices dbDevices, out string idDevicesToUnlock, out int relayToUnlock, int inOutStatus = -1)
        {
            // C# requires every out parameter to be assigned before the method returns. This line
            // and the next give callers a null device ID and a relay of -1.
            idDevicesToUnlock = null;
            // Every path in this method leaves the relay at -1. A caller that drives a relay
            // should check for -1 rather than pass it straight on.
            relayToUnlock = -1;

            // The result table is null here, not empty, so callers must test for null before
            // reading its rows.
            return null;
        }

        /// <summary>
        /// Checks a QR Code for a given visitor
        /// </summary>
        /// <param name="clientId">Client ID</param>
        /// <param name="date">Date and Time of access</param>
        /// <param name="qrCodeNumber">QR Code Number</param>
        /// <param name="idDeviceControl">Device which read code</param>
        /// <param name="idDevicesToUnlock">Returns the ID of the Devices to unlocking</param>
        /// <param name="relayToUnlock">Returns the ID of the Relay to unlocking</param>
        /// <param name="inOutStatus">In Out Status</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataTable CheckVisitorQRCode(string clientId, DateTime date, string qrCodeNumber, string idDeviceControl, out string idDevicesToUnlock, out int relayToUnlock, int inOutStatus = -1)
        {
            // The visitor check sets its out values the same way as the employee check, so both QR
            // paths can share the same handling after the call.
            idDevicesToUnlock = null;
            relayToUnlock = -1;

            // A null table is returned here as well, and the out values stay null and -1.
            return null;
        }

        /// <summary>
        /// Processes the plate detected by a Plate Recognition Device
        /// </summary>
        /// <param name="clientId">Client Id</param>
        /// <param name="idDevices">ID Device which have read the plate</param>
        /// <param name="fileName">Image filename</param>
        /// <param name="plate">Plate Number</param>
        /// <param name="dbDevices">Pointer to Devices Data Table</param>
        /// <param name="dbGates">Pointer to Gates Data Table</param>
        /// <param name="dbEmployees">Pointer to Employees Data Table class</param>
        /// <param name="dbDoors">Pointer to Doors Data Table</param>
        /// <param name="dbParameters">Pointer to Parameters Data Table</param>
        /// <param name="dbVisitors">Pointer to Visitors Data Table</param>
        /// <param name="dbVisitorMoviments">Pointer to Visitor Moviments Data Table</param>
        /// <param name="dbCardRequisition">Pointer to Card Requisition Data Table</param>
        /// <param name="idDevicesToUnlock">Returns the ID of the Devices to unlocking</param>
        /// <param name="relayToUnlock">Returns the ID of the Relay to unlocking</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int ProccessPlate(string clientId, string idDevices, string fileName, string plate, Devices dbDevices, Gates dbGates, Employees dbEmployees, Doors dbDoors, Parameters dbParameters, Visitors dbVisitors, VisitorMoviments dbVisitorMoviments, CardRequisition dbCardRequisition, out string idDevicesToUnlock, out int relayToUnlock)
        {
            // The out values are set first so the method still satisfies the out-parameter rule
            // however its return value is later chosen.
            idDevicesToUnlock = null;
            relayToUnlock = -1;

            // The method returns 0 with a null device and a relay of -1. A plate result should be
            // read together with both out values, not from the return code alone.
            return 0;
        }
    }

}
