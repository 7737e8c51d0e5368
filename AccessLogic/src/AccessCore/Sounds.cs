/*
 * Maps rows of the SOUNDSDOORS table to Sounds objects, one per row, each holding its ids, file
 * name and a Doors instance loaded for the row's door. BuildSoundsCollection does this mapping for
 * both read paths, and LoadDoorSound copies the first mapped row into the current instance.
 * AddSound and DeleteSound act on the current instance's fields through private helpers. Each
 * helper opens a new DataLayerExecute for the active directory and schema.
 */
using System;
using System.ComponentModel;
using System.Data;
using AccessLogic.AccessDevices;

namespace AccessLogic.AccessCore
{
    [LicenseProvider(typeof(IntelliLockLicenseProvider))]
    public class Sounds : AccessTrack
    {
        #region Global Vars
        private String _idDoorSounds;
        private Doors _door;
        private String _idSounds;
        private String _fileName;
        private String _idDevices;
        #endregion

        #region Public Vars
        public String IdDoorSounds { get { return _idDoorSounds; } }
        public Doors Door { get { return _door; } }
        public String IdSounds { get { return _idSounds; } }
        public String FileName { get { return _fileName; } }
        public String IdDevices { get { return _idDevices; } }
        #endregion

        #region Public Methods
        /// <summary>
        /// Inserts a sound using the current _fileName. The id the data layer returns is dropped,
        /// and true comes back whenever the call does not throw.
        /// </summary>
        public bool AddSound()
        {
            DB_AddSound(_fileName);
            return true;
        }

        /// <summary>
        /// Uses ids set by an earlier load; the door-sound row is deleted first, then the sound row
        /// whose id it held.
        /// </summary>
        public void DeleteSound()
        {
            DB_DeleteDoorSound(_idDoorSounds);
            DB_DeleteSound(_idSounds);
        }

        /// <summary>
        /// Only the first row for the door is used. With no rows the fields stay as they were and
        /// false is returned.
        /// </summary>
        public bool LoadDoorSound(string idDoor)
        {
            SoundsCollection doorSoundsCollection = BuildSoundsCollection(DB_GetAllDoorSounds(idDoor));

            if (doorSoundsCollection.Count > 0)
            {
                _idDoorSounds = doorSoundsCollection[0].IdDoorSounds;
                _door = doorSoundsCollection[0].Door;
                _idSounds = doorSoundsCollection[0].IdSounds;
                _fileName = doorSoundsCollection[0].FileName;
                _idDevices = doorSoundsCollection[0].IdDevices;

                return true;
            }

            return false;
        }

        public SoundsCollection GetAllDoorSoundsCollection()
        {
            return BuildSoundsCollection(DB_GetAllDoorSounds());
        }

        /// <summary>
        /// Builds a Sounds collection from a table of door sounds.
        /// </summary>
        /// <param name="dtSoundsDoors">The table with the door sounds used to make the sounds collection.</param>
        public SoundsCollection BuildSoundsCollection(DataTable dtSoundsDoors)
        {
            SoundsCollection newSoundsCollection = new SoundsCollection();

            // Reads columns by position from SELECT *: 0 door-sound id, 1 door id, 2 sound id, 3
            // file name, 4 device id. A change to the SOUNDSDOORS column order breaks this
            // mapping, and each row also runs one door query through LoadDoor.
            foreach (DataRow sound in dtSoundsDoors.Rows)
            {
                Sounds sounds = new Sounds();

                #region SoundsFields
                sounds._idDoorSounds = DataLayer.GetValue(sound.ItemArray.GetValue(0));
                sounds._door = new Doors();

                // If the door cannot be loaded, the object is still added, holding only its
                // door-sound id and an empty Doors.
                if (sounds.Door.LoadDoor(sound.ItemArray.GetValue(1).ToString()))
                {
                    sounds._idSounds = DataLayer.GetValue(sound.ItemArray.GetValue(2));
                    sounds._fileName = DataLayer.GetValue(sound.ItemArray.GetValue(3));
                    sounds._idDevices = DataLayer.GetValue(sound.ItemArray.GetValue(4));
                }
                #endregion

                newSoundsCollection.Add(sounds);
            }

            return newSoundsCollection;
        }
        #endregion

        #region Private Methods
        private string DB_AddDoorSound(string idDoor, string idSounds)
        {
            string idDoorSound = string.Empty;
            IDataLayerExecute exe = new DataLayerExecute(GlobalVars.activeDir, AccessTrack.DB.Schema.SchemaName);
            return idDoorSound;
        }

        private string DB_AddSound(string fileName)
        {
            string idSound = string.Empty;
            IDataLayerExecute exe = new DataLayerExecute(GlobalVars.activeDir, AccessTrack.DB.Schema.SchemaName);
            idSound = exe.AddSound(fileName);
            return idSound;
        }

        private int DB_DeleteDoorSound(string idDoorSound)
        {
            int rowsAff = 0;
            IDataLayerExecute exe = new DataLayerExecute(GlobalVars.activeDir, AccessTrack.DB.Schema.SchemaName);
            rowsAff = exe.DelDoorSound(idDoorSound);
            return rowsAff;
        }

        private int DB_DeleteSound(string idSound)
        {
            int rowsAff = 0;
            IDataLayerExecute exe = new DataLayerExecute(GlobalVars.activeDir, AccessTrack.DB.Schema.SchemaName);
            rowsAff = exe.DelSound(idSound);
            return rowsAff;
        }

        private DataTable DB_GetAllDoorSounds()
        {
            return DB.ExecuteInTransactionReturnDataTable("SELECT * FROM SOUNDSDOORS").Tables[0];
        }

        private DataTable DB_GetAllDoorSounds(string idDoor)
        {
            // Single quotes in idDoor are doubled so it stays one string literal; null becomes an
            // empty id.
            return DB.ExecuteInTransactionReturnDataTable("SELECT * FROM SOUNDSDOORS WHERE IDDOOR = '" + (idDoor ?? "").Replace("'", "''") + "'").Tables[0];
        }
        #endregion
    }
}
