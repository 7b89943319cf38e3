/*
 * Loads, saves and caches the player's avatar and one NPC avatar over HTTP, and preloads avatar
 * textures. The shared Instance holds the latest player avatar, replaced by each successful load
 * or save reply. PreDownloadAvatarsTextures sets a pending counter, starts one download per URL
 * and polls until the callbacks bring the counter to zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using App.Model;
using App.Util;
using Sy;
using Sy.Util;
using UnityEngine;

using JsonFx;

namespace App.Service
{
	public class AvatarService : ServiceBase
	{
		public static AvatarService Instance = new AvatarService();
		
		protected UserAvatar avatar;
		public UserAvatar Avatar { get { return this.avatar; } }

		protected UserAvatar npcAvatar;
		public UserAvatar NpcAvatar { get { return this.npcAvatar; } }

		/// <summary>
		/// Number of texture downloads still pending; every completion callback lowers it by one.
		/// </summary>
		protected int resource_count;


		protected class ResponseLoad {
			public UserAvatar avatar;
			public List<AvatarRarity> rarity;
		}

		protected class ResponseSave {
			public UserAvatar avatar;
		}


		public IEnumerator RequestLoad( string uid = null) {
			string url = ServerConfig.avatarLoadUrl;
			if (uid != null) {
				url += "?uid=" + uid;
			}
			HttpClient client = new HttpClient ();
			yield return client.Execute( url, null );
			ResponseLoad res = client.GetResult<ResponseLoad>();
			if( res == null) {
				yield break;
			} else {
				this.avatar = res.avatar;
				// Rarity comes beside the avatar in the reply and is attached to it here.
				this.avatar.rarity = res.rarity;
			}
		}


		public IEnumerator RequestNpc(int charaId = 1) {
			// The NPC avatar is fetched only once; later calls return at once, whatever charaId is
			// given.
			if(this.npcAvatar != null) {
				yield break;
			}
			HttpClient client = new HttpClient ();
			string url = ServerConfig.ServerApiUrl + "/avatar/npc?id=" + charaId.ToString();
			yield return client.Execute( url, null );
			ResponseLoad res = client.GetResult<ResponseLoad>();
			if( res == null) {
				yield break;
			} else {
				this.npcAvatar = res.avatar;
			}
		}


		public IEnumerator RequestSave( UserAvatar avatar ) {
			if (avatar == null) {
				yield break;
			}

			// reload フラグを立て、Myrstn 上の情報を更新する
			Global.UserService.ReloadOwnUser = true;

			Dictionary<string, string> postParam = new Dictionary<string, string> ();
			// Only the GetSaveParams output is sent, as JSON in the "avatar" form field.
			string avatarJson = JsonWriter.Serialize( avatar.GetSaveParams() );
			postParam.Add( "avatar", avatarJson );
			
			HttpClient client = new HttpClient ();
			yield return client.Execute( ServerConfig.avatarSaveUrl, postParam );
			ResponseSave res = client.GetResult<ResponseSave>();
			if( res == null) {
				yield break;
			} else {
				this.avatar = res.avatar;
			}
		}

		public IEnumerator RequestNpcSave( UserAvatar avatar, int uid = 1) {
			if (avatar == null) {
				yield break;
			}
			HttpClient client = new HttpClient ();
			string url = ServerConfig.ServerApiUrl + "/debug/saveNpc";
			url += "?uid=" + uid.ToString();
			Dictionary<string, string> data = new Dictionary<string, string> ();
			// Capture bytes are sent as Base64 fields. They are then cleared on the caller's
			// avatar before serializing, so the JSON carries no raw bytes and the caller's object
			// loses them.
			if (avatar.FullCaptureBytes != null) {
				data ["image_full"] = System.Convert.ToBase64String (avatar.FullCaptureBytes);
			}
			if (avatar.FaceCaptureBytes != null) {
				data ["image_face"] = System.Convert.ToBase64String (avatar.FaceCaptureBytes);
			}
			avatar.FullCaptureBytes = null;
			avatar.FaceCaptureBytes = null;
			
			string avatar_json = JsonWriter.Serialize (avatar);
			data ["avatar"] = avatar_json;

			yield return client.Execute( url, data );
			ResponseSave res = client.GetResult<ResponseSave>();
			if( res == null) {
				yield break;
			} else {
				// The reply replaces the player's avatar, not the NPC avatar.
				this.avatar = res.avatar;
			}
		}


		public IEnumerator PreDownloadAvatarsTextures(Dictionary<string, Dictionary<string,string>> image_url, GameObject gameObject) {
			this.resource_count = 0;

			if (image_url != null) {
				if( image_url.ContainsKey("front") ) {
					// Every URL is counted before any download starts, so the total is complete
					// before any callback lowers it.
					this.resource_count += image_url ["front"].Count;
				}
				if( image_url.ContainsKey("reverse") ) {
					this.resource_count += image_url ["reverse"].Count;
				}
				if( image_url.ContainsKey("front") ) {
					var _image_front = image_url ["front"];
					foreach (var url in _image_front.Values) {
						_downloadAvatarsTexture(gameObject, url);
					}
				}
				if( image_url.ContainsKey("reverse") ) {
					var _image_reverse = image_url ["reverse"];
					foreach (var url in _image_reverse.Values) {
						_downloadAvatarsTexture(gameObject, url);
					}
				}
			}
			// Checks every 0.5 seconds until all callbacks have fired; with no URLs it ends on the
			// first check.
			while (this.resource_count != 0) {
				yield return new WaitForSeconds (0.5f);
			}
		}

		private void _downloadAvatarsTexture(GameObject gameObject, string url) {
			// URLs containing an http or https scheme are downloaded through Image.GetTexture. Any
			// other string is loaded through SyResources, where both callbacks lower the counter.
			if( url.Contains("http://") || url.Contains("https://") ) {
				SyGlobal.BeginCoroutine( Image.GetTexture( gameObject, url,  0 ,  0 , delegate(Texture obj ) {
				this.resource_count --;
				} ), false );
			} else {
				SyGlobal.BeginCoroutine( SyResources.Instance.Load( gameObject, url,  delegate(UnityEngine.Object obj ) {
				this.resource_count --;
				}, delegate(UnityEngine.Object obj ) {
					this.resource_count --;
				} ), true );
			}
		}
	}
}
