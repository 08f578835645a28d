using Model;

namespace PRIBEVAN.Storage
{
    /// <summary>
    /// The location to store data from. This determines a default location, which might
    /// also be over-written by setting the Subdirectory of a series of data.
    /// </summary>
    public enum StorageLocationType
    {
        /// <summary>
        /// Stored in assets folder: e.g. "Assets/Resources".
        /// </summary>
        Resource,

        /// <summary>
        /// Stored within a binary folder in the application data folder: e.g. "%systemdrive%\ProgramData\Microsoft\Windows\PrivateSettings\"
        /// </summary>
        PlayerPref,

        /// <summary>
        /// Stored within a persistent data folder on the device file system: e.g. "%systemdrive%\Users\{username}\AppData\LocalLow\companyname\productname\"
        /// </summary>
        PersistentPath
    }
}
