/*
 * Loads AppSetting.json and GameData.txt from the application's base directory, then restores the
 * saved login and per-item player config from PlayerPrefs. After that it initializes global data
 * and opens the login UI. Each frame, Update runs OneThreadSynchronizationContext's Update before
 * UIManager's. The static fields hold this state for the whole client, and SaveUser and
 * UpdatePlayerConfig write each change back to PlayerPrefs at once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;
using DorraTec.Client.Network;
using DorraTec.Client.UI;
using DorraTec.Network;

namespace DorraTec.Client
{
    /// <summary>
    /// The script the engine starts: it loads the settings, the game data and what was saved on
    /// this device, then shows the login screen. Update runs the network's queued work and the UIs.
    /// </summary>
    public class Game : MonoBehaviour
    {
        /// <summary>
        /// A default instance is held here so that Version and UpdateVersion can be read before
        /// Start replaces it.
        /// </summary>
        public static AppSetting AppSetting = new AppSetting();
        public static string GameData;
        public static string Username;
        public static string Password;
        public static bool Login;
        /// <summary>
        /// Maps an item to its key/value pairs. The whole map is saved as one JSON string under
        /// "PlayerConfig".
        /// </summary>
        private static Dictionary<string, Dictionary<string, string>> playerConfig = new Dictionary<string, Dictionary<string, string>>();

        public static string Version => AppSetting.Version;

        public static bool UpdateVersion => AppSetting.UpdateVersion;

        public void Start()
        {
            // File.ReadAllText throws if a file is missing, and then the rest of Start doesn't
            // run.
            AppSetting = JsonMapper.ToObject<AppSetting>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "AppSetting.json")));
            GameData = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "GameData.txt"));
            // With no saved login, Username and Password stay null rather than empty.
            Username = PlayerPrefs.GetString("Username", null);
            Password = PlayerPrefs.GetString("Password", null);
            // On first run the "{}" default gives an empty map.
            playerConfig = JsonMapper.ToObject<Dictionary<string, Dictionary<string, string>>>(PlayerPrefs.GetString("PlayerConfig", "{}"));
            Global.InitializeData();
            UIManagerAdaptor.ShowUI<LoginUI>();
        }

        public void Update()
        {
            OneThreadSynchronizationContext.Instance.Update();
            UIManager.Update();
        }

        public static void Quit()
        {
            // The connection is closed before the application quits.
            NetworkManager.Dispose();
            Application.Quit();
        }

        public static void SaveUser(string username, string password)
        {
            Username = username;
            Password = password;
            PlayerPrefs.SetString("Username", username);
            PlayerPrefs.SetString("Password", password);
            // PlayerPrefs.Save writes to disk at once, so the login survives a crash. The password
            // is stored exactly as given.
            PlayerPrefs.Save();
        }

        public static Dictionary<string, string> GetPlayerConfigItem(string item)
        {
            // An unknown item gives null, not an empty map.
            return playerConfig.TryGetValue(item, out var values) ? values : null;
        }

        public static void UpdatePlayerConfig(string item, string key, string value)
        {
            // The inner map is created the first time an item is set. Every call then rewrites the
            // whole config.
            if (!playerConfig.ContainsKey(item))
            {
                playerConfig[item] = new Dictionary<string, string>();
            }
            playerConfig[item][key] = value;
            PlayerPrefs.SetString("PlayerConfig", JsonMapper.ToJson(playerConfig));
            PlayerPrefs.Save();
        }
    }
}
