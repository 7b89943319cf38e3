/*
 * Starts the background track for a scene by looking its name up in a fixed table, with unknown
 * scenes getting the default track. With nothing played yet the track starts at once; otherwise a
 * different track first fades the current one and then starts in the fade's callback.
 */
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween.Core;
using Holoville.HOTween;
using Sy.Util;

namespace App.Util
{
    public class BgmManager
    {
        protected static Dictionary<string, string> sceneBgms = new Dictionary<string, string>()
        {
            {"Top", "BGM_001"},
            {"My", "BGM_002"},
            {"Kitchen", "BGM_002"},
            {"Floor", "BGM_002"},
            {"Tutorial_Prologue", "BGM_005"},
            {"Tutorial_Initialize", "BGM_001"},
            {"Tutorial_Floor", "BGM_002"},
            {"Tutorial_Guide", "BGM_003"},
            {"Shop", "BGM_012"},
            {"ShopPeco", "BGM_012"},
            {"ShopAvatar", "BGM_012"},
            {"ShopInterior", "BGM_012"},
            {"Gacha", "BGM_013"},
        };
        private const string DEFAULT_BGM = "BGM_002";
        
        public static void PlayBySceneName(string sceneName)
        {
            string bgm;
            if (!sceneBgms.TryGetValue(sceneName, out bgm))
                bgm = DEFAULT_BGM;
            if (SyAudio.LastBgm == null)
            {
                SyAudio.PlayBGM(bgm);
            }
            else if (bgm != SyAudio.LastBgm)
            {
                // A matching track calls nothing, so music carries on between scenes that share a
                // track, e.g. My to Kitchen.
                SyAudio.FadeBgmVolume(0.3f, 0.000000f, delegate { SyAudio.PlayBGM(bgm);});
            }
        }
    }
}
