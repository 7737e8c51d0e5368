/*
 * Carries the details of one device movement to event handlers: device serial and id, employee id,
 * movement time, in/out status, card number and client id.
 */
using System;

namespace PushServer
{
    /// <summary>
    /// Every value is set only by the constructor and exposed through get-only properties, so an
    /// instance cannot change after it is created. No argument is checked, and nulls are stored as
    /// given.
    /// </summary>
    public class PushEventArgs : EventArgs
    {
        private string _serialNumber;
        private string _idDevice;
        private string _idEmployees;
        private DateTime _movementDate;
        private int _inoutstatus;
        private string _cardno;
        private string _clientId;

        public PushEventArgs(string serialNumber, string idDevice, string idEmployees, DateTime movementDate, int inoutstatus, string cardno, string clientId)
        {
            this._serialNumber = serialNumber;
            this._idDevice = idDevice;
            this._idEmployees = idEmployees;
            this._movementDate = movementDate;
            this._inoutstatus = inoutstatus;
            this._cardno = cardno;
            this._clientId = clientId;
        }

        public string SerialNumber { get => _serialNumber; }
        public string IdDevice { get => _idDevice; }
        public string IdEmployees { get => _idEmployees; }
        public DateTime MovementDate { get => _movementDate; }
        public int Inoutstatus { get => _inoutstatus; }
        public string Cardno { get => _cardno; }
        public string ClientId { get => _clientId; }
    }
}
