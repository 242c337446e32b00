// Stand-in for the Android native layer that SlibBridge calls through AndroidJavaClass
// (com.symphonyapps.slib.Bridge: the ad, cross-promotion and analytics library). The readiness
// questions answer yes (1) unless the data file says otherwise (the hybrid configuration's only once
// the file holds one); what the library would get from its server comes from the JSON file that the
// environment variable PROGRAM_SLIB names, one key per method, and is empty when it is unset;
// PushGHCNF keeps its text in a file beside the PlayerPrefs file; CacheAsset caches file://
// addresses and answers SlibBridge.OnAssetLoaded; the rest is logged.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace com.symphonyapps.slib
{
    public static class Bridge
    {
        /// <summary>The object that the library's messages go to, by name.</summary>
        const string Receiver = "SlibBridge";

        static readonly Dictionary<string, string> cachedAssets = new Dictionary<string, string>();

        /// <summary>The file that keeps PushGHCNF's text: beside the PlayerPrefs file, named after it.</summary>
        static string GhcnfPath
        {
            get
            {
                string prefs = Path.GetFullPath(PlayerPrefs.FilePath);
                return Path.Combine(Path.GetDirectoryName(prefs), Path.GetFileNameWithoutExtension(prefs) + ".ghcnf");
            }
        }

        /// <summary>The data file, read at each call as the library would ask its server.</summary>
        static JObject Data()
        {
            string path = Environment.GetEnvironmentVariable("PROGRAM_SLIB");
            if (string.IsNullOrEmpty(path))
                return new JObject();
            if (!File.Exists(path))
            {
                Debug.LogWarning("Slib: no data file " + path);
                return new JObject();
            }
            return JObject.Parse(File.ReadAllText(path));
        }

        static int Ready(string method)
        {
            JToken token = Data()[method];
            return token == null || token.Type == JTokenType.Null || token.ToObject<bool>() ? 1 : 0;
        }

        static string Answer(string method)
        {
            JToken token = Data()[method];
            if (token == null || token.Type == JTokenType.Null)
                return string.Empty;
            return token.Type == JTokenType.String ? (string)token : token.ToString(Formatting.None);
        }

        static void Log(string method, params object[] args)
        {
            Debug.Log("Slib: " + method + "(" + string.Join(", ", args) + ")");
        }

        /// <summary>As UnityPlayer.UnitySendMessage: a message with a text to the active object of that name.</summary>
        static void UnitySendMessage(string objectName, string methodName, string message)
        {
            GameObject receiver = Engine.Roots()
                .SelectMany(root => root.GetComponentsInChildren<Transform>())
                .Select(transform => transform.gameObject)
                .FirstOrDefault(go => go.name == objectName);
            if (receiver == null)
            {
                Debug.LogWarning("Slib: no object " + objectName + " for " + methodName);
                return;
            }
            receiver.SendMessage(methodName, message);
        }

        public static int IsGTMReady()
        {
            return Ready("IsGTMReady");
        }

        /// <summary>Ready with the hybrid configuration only once it holds one (GetHCNF).</summary>
        public static int IsHCNF_Ready()
        {
            return Answer("GetHCNF").Length == 0 ? 0 : Ready("IsHCNF_Ready");
        }

        public static int IsSyncReady()
        {
            return Ready("IsSyncReady");
        }

        public static int IsNotificationSync()
        {
            return Ready("IsNotificationSync");
        }

        public static int IsSyncSlotAvailable()
        {
            return Ready("IsSyncSlotAvailable");
        }

        public static int Is_SlotMode()
        {
            return Ready("Is_SlotMode");
        }

        public static string GetHCNF()
        {
            return Answer("GetHCNF");
        }

        public static string GetAdditionalConfig()
        {
            return Answer("GetAdditionalConfig");
        }

        public static string GetAdditionalSyncInfo()
        {
            return Answer("GetAdditionalSyncInfo");
        }

        public static string GetSyncSlot(string packageName)
        {
            return Answer("GetSyncSlot");
        }

        public static string GetUnorderedSync(string packageName)
        {
            return Answer("GetUnorderedSync");
        }

        public static string GetPackageName()
        {
            return Answer("GetPackageName");
        }

        public static string GetGHCNF()
        {
            string path = GhcnfPath;
            return File.Exists(path) ? File.ReadAllText(path) : string.Empty;
        }

        public static void PushGHCNF(string data)
        {
            File.WriteAllText(GhcnfPath, data ?? string.Empty);
        }

        public static string GetAsset_URL(string assetName)
        {
            string url;
            return cachedAssets.TryGetValue(assetName, out url) ? url : string.Empty;
        }

        /// <summary>Only a file:// address can be had here: it is its own local copy; anything else fails.</summary>
        public static void CacheAsset(string assetName, string assetUrl)
        {
            Log("CacheAsset", assetName, assetUrl);
            bool success = assetUrl != null && assetUrl.StartsWith("file://", StringComparison.OrdinalIgnoreCase);
            if (success)
                cachedAssets[assetName] = assetUrl;
            JObject answer = new JObject
            {
                ["asset_name"] = assetName,
                ["asset_url"] = success ? assetUrl : null,
                ["asset_success"] = success,
                ["asset_reason"] = success ? null : "no network: only file:// addresses can be cached"
            };
            UnitySendMessage(Receiver, "OnAssetLoaded", answer.ToString(Formatting.None));
        }

        public static void SendEvent(string eventName, long optInfo)
        {
            Log("SendEvent", eventName, optInfo);
        }

        public static void SendAF_Event(string eventName, string sumPaid)
        {
            Log("SendAF_Event", eventName, sumPaid);
        }

        public static void LaunchPckg(string packageName)
        {
            Log("LaunchPckg", packageName);
        }

        public static void LaunchRater()
        {
            Log("LaunchRater");
        }

        public static void LaunchSync()
        {
            Log("LaunchSync");
        }

        public static void PreloadSync()
        {
            Log("PreloadSync");
        }

        public static void LevelTwoAcheved()
        {
            Log("LevelTwoAcheved");
        }
    }
}
