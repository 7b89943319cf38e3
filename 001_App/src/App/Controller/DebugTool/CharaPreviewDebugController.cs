/*
 * Debug scene that previews one character from the character list service and steps through
 * characters by id. OnLoad fetches the list, picks the entry matching charaId and publishes it;
 * SetChara, OnNext and OnPrev change charaId and republish. DressUpDebugAvatar points the
 * character's front and reverse images at a test texture path. OnFlip turns the avatar view to
 * face the other way.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using App.Model;
using App.Service;
using App.View.Common.Bind;
using static App.Global;

namespace App.Controller.DebugTool
{
	public class CharaPreviewDebugController : SceneController 
	{
		public const string IMAGE_PATH = "TestTexture/Avatar/";
		public const string PATH_16_BIT = "16/";
		public const string PATH_32_BIT = "32/";
		public const string FILE_PREFIX = "";

		[SerializeField] protected AvatarViewBase avatarView;
		private int charaId;
		private DebugCharacterAvatar character;
		private CharacterDebugServices charaService;
		private List<DebugCharacterAvatar> charaList;

		[SerializeField] protected int DefaultPreviewCharaId = 1;

		public override IEnumerator OnLoad(ControllerRequest request)
        {
			// A charaId that is already set is kept; zero falls back to the inspector default.
			if (charaId == 0) {
				charaId = DefaultPreviewCharaId;
			}
			charaService = new CharacterDebugServices();
			charaList = new List<DebugCharacterAvatar>();
			yield return StartCoroutine(RequestCharaMaster());
			ChangeAvataData();
			Notify();
        }

		public IEnumerator RequestCharaMaster()
		{
			yield return StartCoroutine(charaService.RequestCharaList());
			charaList = new List<DebugCharacterAvatar>(charaService.Items);
			ChangeAvataData();
		}

		public void ChangeAvataData()
		{
			if (charaList == null || charaList.Count == 0)
				return;
			// Replaces character only when an entry with charaId exists; otherwise the previous
			// character stays shown.
			if (charaList.Exists((DebugCharacterAvatar item) => { return item.id == charaId; }))
			{
				character = charaList.Find((DebugCharacterAvatar item) => { return item.id == charaId; });
			}
		}

		public void SetChara(string changeId)
		{
			charaId = int.Parse(changeId);
			ChangeAvataData();
			Notify();
		}

		public void Notify()
		{
			Dispatcher.Set("Character", character);
			Dispatcher.Set("CharacterId", character.id);
			Dispatcher.Set("CharacterName", character.name);
			Dispatcher.Notify();
		}
		void OnGUI()
		{
			// Loads the animation debug scene by name.
			if (GUI.Button(new Rect(10,10,300,50),"Go to Play Animation Scene" ))
			{
				SceneManager.LoadScene("CharaAnimeDebug");
			}
		}
		public void DressUpDebugAvatar(int size, int pixel_size,int chara_number )
		{
			string file_path = string.Empty;

			// Any pixel_size other than 16 uses the 32 folder. Example: size 64, pixel_size 16 and
			// chara_number 3 give TestTexture/Avatar/16/64_3, while chara_number -1 drops the _3
			// suffix.
			if (pixel_size == 16) {
				file_path = IMAGE_PATH + PATH_16_BIT + size;
				if (chara_number != -1) {
					file_path = file_path + "_" + chara_number;
				}
			} else {
				file_path = IMAGE_PATH + PATH_32_BIT + size;
				if (chara_number != -1) {
					file_path = file_path + "_" + chara_number;
				}
			}
			
			// The same path goes into entry "1" of both the front and reverse image maps. The name
			// becomes size_pixel_size_chara_number, for example 64_16_3.
			character.image_url ["front"] ["1"] = file_path ;
			character.image_url ["reverse"] ["1"] = file_path ;
			character.name = size + "_" + pixel_size + "_" + chara_number;
			
			dispatcher.Set("Character", character);
			
			dispatcher.Notify();

		}

		public void OnNext()
		{
			// The upper bound is the list count; for example, with 10 characters, charaId stays at
			// 10.
			charaId = (charaId + 1 > charaList.Count) ? charaList.Count : charaId + 1;
			ChangeAvataData();
			Notify();
		}
		
		public void OnPrev()
		{
			// The lower bound is 1; at 1, OnPrev keeps charaId at 1.
			charaId = (charaId - 1 <= 0) ? 1 : charaId - 1;
			ChangeAvataData();
			Notify();
		}

		public void OnFlip()
		{
			// Flips the view to whichever side it is not facing.
			if (avatarView.isTurnLeft()) {
				avatarView.TurnRight();
			} else {
				avatarView.TurnLeft();
			}
		}
	}
}
