/*
 * Sends debug requests that list, create and edit characters and that page through avatar master
 * items. Each request leaves its result in a field: the list in items, a new character's id in
 * charaId and the avatar pages in Paginator. An empty response leaves the previous value in place.
 * Create and edit send the same form, built by CharaParams.
 */
using System.Collections;
using System.Collections.Generic;
using App.Model;
using App.Model.ItemBox;
using App.Service;
using App.Util;
using JsonFx;

namespace App.Controller.DebugTool
{
	/// <summary>
	/// デバッグ用：キャラクター（ナビなど）の一覧・新規作成・編集と、着せ替え用アバターアイテムの一覧
	/// </summary>
	public class CharacterDebugServices : ServiceBase
	{
		protected DebugCharacterAvatar[] items;
		public DebugCharacterAvatar[] Items
		{
			get { return items; }
		}

		public Paginator<IBoxItem> Paginator { get; private set; }

		// RequestCharaNew で作られたキャラのID
		public int charaId;

		protected class ResponseCharaList
		{
			public DebugCharacterAvatar[] charas;
		}

		protected class ResponseChara
		{
			public int id;
		}

		protected class ResponseAvatarList
		{
			public int total;
			public List<IBoxItem> avatars;
		}

		public IEnumerator RequestCharaList()
		{
			HttpClient client = new HttpClient();
			yield return client.Execute(ServerConfig.debugCharaURL);
			ResponseCharaList response = client.GetResult<ResponseCharaList>();
			if (response == null) {
				yield break;
			}
			items = response.charas;
		}

		public IEnumerator RequestCharaNew(string name, float scale, UserAvatar avatar)
		{
			HttpClient client = new HttpClient();
			yield return client.Execute(ServerConfig.debugNewCharaURL, CharaParams(name, scale, avatar));
			ResponseChara response = client.GetResult<ResponseChara>();
			if (response == null) {
				yield break;
			}
			charaId = response.id;
		}

		public IEnumerator RequestCharaEdit(int id, string name, float scale, UserAvatar avatar)
		{
			Dictionary<string, string> postParam = CharaParams(name, scale, avatar);
			// Edit posts the same fields as create, plus the id.
			postParam.Add("id", id.ToString());
			HttpClient client = new HttpClient();
			yield return client.Execute(ServerConfig.debugEditCharaURL, postParam);
		}

		/// <summary>
		/// categoryがnullなら全カテゴリ。取得したページはPaginatorに足す
		/// </summary>
		public IEnumerator RequestAvatarMasterPaginator(int page, int perpage, string category)
		{
			// Example: page 2 with perpage 20 and no category gives avatarmaster?page=2&count=20
			// after debugSearchURL; a category is URL-encoded and then appended.
			string url = ServerConfig.debugSearchURL + "avatarmaster?page=" + page + "&count=" + perpage;
			if (category != null) {
				url += "&category=" + UrlEncode(category);
			}
			HttpClient client = new HttpClient();
			yield return client.Execute(url);
			ResponseAvatarList response = client.GetResult<ResponseAvatarList>();
			// Paginator is created once and never replaced here, so every fetched page, of any
			// category, is appended to the same list.
			if (Paginator == null) {
				Paginator = new Paginator<IBoxItem>();
			}
			if (response != null) {
				Paginator.total = response.total;
				Paginator.AddList(response.avatars);
			}
		}

		protected Dictionary<string, string> CharaParams(string name, float scale, UserAvatar avatar)
		{
			Dictionary<string, string> postParam = new Dictionary<string, string>();
			postParam.Add("name", name);
			// InvariantCulture writes 1.5 as "1.5" even on a device whose locale uses a decimal
			// comma.
			postParam.Add("scale", scale.ToString(System.Globalization.CultureInfo.InvariantCulture));
			// The avatar is sent as one JSON string built from GetSaveParams.
			postParam.Add("avatar", JsonWriter.Serialize(avatar.GetSaveParams()));
			return postParam;
		}
	}
}
