namespace AccessLogic.AccessDevices
{
    // Classes that the library names as property and parameter types, with no member in use.
    public class Relays { }
    public class Readers { }
    public class FingerPrints { }
    public class Faces { }
    public class Gates { }
    public class Sensors { }
    public class ParkingLotSensors { }
    public class ParkingLotsPanels { }
    public class ParkingLots { }
    public class ParkingLotsStates { }
    public class DeviceRestrictTimezone { }
    public class DevicesSchedules { }

    /// <summary>
    /// DEVICESASTABLE and ASTABLE name the table that CommonMethods.AddUserPermissions joins its
    /// filter on.
    /// </summary>
    public class Devices
    {
        public const string DEVICESASTABLE = "Devices";
    }

    public class FingerPrint
    {
        public const string ASTABLE = "FINGERS";
    }

    public class Software
    {
        public const string ASTABLE = "Software";
    }

    public class Relay
    {
        public const string ASTABLE = "Relays";
    }

    /// <summary>
    /// The kinds of device whose doors Doors.GetAllDoors lists: B1 devices control their doors
    /// (Doors.Control = 1).
    /// </summary>
    public class DevKind
    {
        public enum Kinds
        {
            B1 = 1
        }
    }

    public class SoundsCollection : System.Collections.Generic.List<AccessCore.Sounds> { }

    /// <summary>
    /// The ids of a door's parking-lot sensors.
    /// </summary>
    public class ParkingLotSensorsCollection : System.Collections.Generic.List<string> { }
}
