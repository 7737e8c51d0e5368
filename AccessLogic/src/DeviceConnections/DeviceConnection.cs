namespace DeviceConnections
{
    public class DeviceConnection
    {
        /// <summary>
        /// The door types of the devices, numbered 1 to 6 as DoorTypes.number (Doors.GetEnumDoorType).
        /// </summary>
        public enum DoorTypeKimaldi
        {
            UNIDIRECCIONAL_FINGERPRINT_KEYBOARD = 1,
            UNIDIRECCIONAL_WIEGAND_KEYBOARD = 2,
            BIDIRECCIONAL_FINGERPRINT_KEYBOARD = 3,
            BIDIRECCIONAL_WIEGAND_KEYBOARD = 4,
            UNIDIRECCIONAL_MIFARE_KEYBOARD = 5,
            BIDIRECCIONAL_MIFARE_KEYBOARD = 6
        }
    }
}
