// Stand-in for UnityEngine.RemoteSettings (Unity Remote Settings service): there is no server here, so no key exists, every getter returns its default and Updated never fires.
namespace UnityEngine
{
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();

        public static event UpdatedEventHandler Updated;

        public static bool HasKey(string key)
        {
            return false;
        }

        public static bool GetBool(string key, bool defaultValue = false)
        {
            return defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return defaultValue;
        }
    }
}
