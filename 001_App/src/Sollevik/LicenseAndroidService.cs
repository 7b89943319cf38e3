/*
 * Gathers license texts from three Resources folders into one name-to-text map and hands it to a
 * Java LicenseService for display. GetLicenses works without any Java call. ShowLicenses
 * serializes that map to JSON, attaches its callbacks to static LicenseHandler events, and calls
 * Java.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JsonFx;
using UnityEngine;

namespace Sollevik 
{
    public class LicenseAndroidService : ILicenseService
    {

        /// <summary>
        /// These are paths relative to a Resources folder. Resources.LoadAll also loads assets from
        /// their subfolders.
        /// </summary>
        protected readonly string SollevikSdkLicenseDirectory = "SollevikSdkLicenses/Unity";
        protected readonly string PluginLicenseDirectory = "SollevikSdkLicenses/Android";
        protected readonly string LicenseDirectory = "Licenses";

        public LicenseAndroidService() {
        }

        public Dictionary<string, string> GetLicenses() {
            // Each dictionary is keyed by asset name. ToDictionary throws ArgumentException if two
            // text assets under one folder share a name.
            var sollevikSdkLicenses = Resources.LoadAll<TextAsset>(SollevikSdkLicenseDirectory)
                .ToDictionary(license => license.name, license => license.text);

            var nativePluginsLicenses = Resources.LoadAll<TextAsset>(PluginLicenseDirectory)
                .ToDictionary(license => license.name, license => license.text);

            var otherLicenses = Resources.LoadAll<TextAsset>(LicenseDirectory)
                .ToDictionary(license => license.name, license => license.text);

            // On a shared name, later sources win: native plugin texts override SDK texts, which
            // override game texts. For example, with "zlib" in both Licenses and
            // SollevikSdkLicenses/Android, the Android copy is kept.
            return otherLicenses
                .Where(license => !sollevikSdkLicenses.ContainsKey(license.Key))
                .Concat(sollevikSdkLicenses)
                .Where(license => !nativePluginsLicenses.ContainsKey(license.Key))
                .Concat(nativePluginsLicenses)
                .ToDictionary(kv => kv.Key, kv => kv.Value);
        }

        /// <summary>
        /// There is no platform check here. The merged map is sent as a single JSON string of
        /// name-to-text pairs.
        /// </summary>
        public void ShowLicenses(Action onClose, Action<Error> onError) {
            LicenseHandler.didClose += onClose;
            LicenseHandler.didFailEvent += onError;
            string json = JsonWriter.Serialize(GetLicenses());
            new AndroidJavaClass("jp.sollevik.sdk.unity.services.LicenseService").CallStatic("showLicenses", new object[]{json});
        }
    }
}
