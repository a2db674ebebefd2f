using System.Collections.Generic;

namespace DorraTec.Client
{
    /// <summary>
    /// The settings read from AppSetting.json beside the program, and the prefab path of each UI
    /// type that Global.LoadPrefabs fills in.
    /// </summary>
    public class AppSetting
    {
        public string Host = "127.0.0.1";
        public int Port;
        public string Version = "";
        public bool UpdateVersion;
        public Dictionary<string, string> PrefabsPath = new Dictionary<string, string>();
    }
}
