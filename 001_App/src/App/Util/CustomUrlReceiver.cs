/*
 * Receives an app launch through a custom URL, closes the community service, and hands the part
 * after the scheme to MultiTransition together with the configured dialogs.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using App.Controller;

namespace App.Util
{
    [System.Obsolete("CustomUrlReceiver is deprecated, please use UniWebViewCustomURLScheme(WebViewDialogController) instead.", false)]
    public class CustomUrlReceiver : MonoBehaviour
    {
        static GameObject instance;

        [SerializeField]
        List<DialogController> dialogs;

        void Awake()
        {
            // The first instance is kept across scene loads under a fixed name; any later copy
            // destroys itself, so one receiver exists per run.
            if (instance == null)
            {
                instance = gameObject;
                instance.name = "CustomUrlReceiver";
                DontDestroyOnLoad(instance);
            }
            else
            {
                Destroy(gameObject);
            }
        }

        public void LaunchFromCustomUrl(string url)
        {
            UnityEngine.Debug.Log("comeback->LaunchFromCustomUrl : " + url);
            Sollevik.ICommunityService communityService = Sollevik.Service.GetService<Sollevik.ICommunityService>();
            communityService.Close();

            string path = TrimProtocol(url);
            UnityEngine.Debug.Log(path);
            if (!string.IsNullOrEmpty(path))
            {
                MultiTransition transition = new MultiTransition(path, dialogs);
                transition.Load();
            }
        }

        string TrimProtocol(string str)
        {
            return Regex.Replace(str, @"^.+?:\/\/", string.Empty);
        }
    }
}
