/*
 * Fetches a user and avatar for debug capture, and uploads captured images for a user. UserCapture
 * stores the server's user and avatar in fields read through CurrentUser and CurrentAvatar.
 * RequestSaveCapture posts base64 images and then clears the byte buffers on the avatar it was
 * given.
 */
using UnityEngine;
using System.Collections;
using System;
using App.Model;

namespace App.Service
{
    public class DebugUserCaptureService : ServiceBase
    {
        protected User currentUser;
        public User CurrentUser
        {
            get { return currentUser; }
        }

        protected UserAvatar currentAvatar;
        public UserAvatar CurrentAvatar
        {
            get { return currentAvatar; }
        }

        protected class ResponseUserCaptur
        {
            public User user;
            public UserAvatar avatar;
        }
        
        public IEnumerator UserCapture(int From,int to,int uid)
        {
            HttpClient client = new HttpClient();
            string url = ServerConfig.debugUserCapture + "?" + "from=" + From + "&to=" + to + "&current_uid=" + uid;
            yield return client.Execute(url);
            ResponseUserCaptur response = client.GetResult<ResponseUserCaptur>();
            currentUser = response.user;
            currentAvatar = response.avatar;
        }

        public IEnumerator RequestSaveCapture(int uid, UserAvatar avatar)
        {
            System.Collections.Generic.Dictionary<string, string> data = new System.Collections.Generic.Dictionary<string, string>();
            data["uid"] = uid.ToString();
            // Each image is added only when its bytes exist, so a request may carry just the uid.
            if (avatar.FullCaptureBytes != null)
            {
                data["image_full"] = Convert.ToBase64String(avatar.FullCaptureBytes);
            }
            if (avatar.FaceCaptureBytes != null)
            {
                data["image_face"] = Convert.ToBase64String(avatar.FaceCaptureBytes);
            }

            HttpClient client = new HttpClient();
            string url = ServerConfig.debugSaveCapture;
            yield return client.Execute(url, data);

            // The buffers are cleared after the post returns, whatever its outcome, so a second
            // save sends no image until new bytes are captured.
            avatar.FullCaptureBytes = null;
            avatar.FaceCaptureBytes = null;
        }
    }
}
