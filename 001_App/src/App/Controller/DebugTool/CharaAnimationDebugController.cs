/*
 * Debug scene that plays a chosen avatar animation on a character fetched from the character list
 * service. OnLoad first fetches the list. It then selects the entry whose id matches charaId and
 * publishes it through the dispatcher. Next it fills the 52 animation names and builds the table
 * from each name to its AvatarAnimation. OnGUI draws a popup offering 26 names at a time; a pick
 * is stored in _selectAnimation, and the Play Animation button looks that name up and plays it on
 * charaAvatarView. The Change Animation List button swaps which half of the names the popup
 * offers.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using App.Model;
using App.Service;
using App.View.Common;
using App.View.Common.Bind;


namespace App.Controller.DebugTool
{
	public class CharaAnimationDebugController : SceneController 
	{
		public const string IMAGE_PATH = "TestTexture/Avatar/";
		public const string PATH_16_BIT = "16/";
		public const string PATH_32_BIT = "32/";
		public const string FILE_PREFIX = "";

		/// <summary>
		/// Id of the character to show; zero means unset and is replaced by DefaultPreviewCharaId
		/// in OnLoad.
		/// </summary>
		private int charaId;
		/// <summary>
		/// Character matching charaId, published by Notify; it keeps its last value when no list
		/// entry matches the id.
		/// </summary>
		private DebugCharacterAvatar character;
		[SerializeField] protected int DefaultPreviewCharaId = 1;
		
		[SerializeField] private CharaAvatarView charaAvatarView;
		[SerializeField] private TextView charaAnimationNameText;
		private CharacterDebugServices charaService;
		private List<DebugCharacterAvatar> charaList;
		
		/// <summary>
		/// The 26 names the popup currently offers, one half of list, refilled by
		/// _ChangeAnimationList.
		/// </summary>
		private string[] _selectList = new string[26];
	    /// <summary>
	    /// All 52 animation names, filled in OnLoad; they are also the keys of
	    /// play_action_dictionary, so each name must stay unique or Dictionary.Add throws.
	    /// </summary>
	    private string[] list = new string[52];
	    
	    // 表示リスト
		private bool showList = false;
		/// <summary>
		/// Index into _selectList of the popup's current choice.
		/// </summary>
		private int listEntry = 0;
		
		/// <summary>
		/// Name picked in the popup; it stays null until the first pick, and while null
		/// DressUpDebugAvatar does nothing.
		/// </summary>
		private string _selectAnimation;
		private Dictionary<string, AvatarAnimation> play_action_dictionary;
		
	    	GUIStyle listStyle = new GUIStyle();	// リストのスタイル
		Rect rect = new Rect(10, 10, 200, 50); 	// リストの位置と大きさ
		/// <summary>
		/// Which half of list the next _ChangeAnimationList call copies: 0 for entries 0-25, 1 for
		/// entries 26-51.
		/// </summary>
		private int _animeNum = 0;
		

		public override IEnumerator OnLoad(ControllerRequest request)
        {
			// A charaId set before loading is kept; only an unset id falls back to the inspector
			// default.
			if (charaId == 0) {
				charaId = DefaultPreviewCharaId;
			}
			charaService = new CharacterDebugServices();
			charaList = new List<DebugCharacterAvatar>();
			
			// The character list must arrive before ChangeAvataData and Notify, which read
			// charaList and character.
			yield return StartCoroutine (RequestCharaMaster ());
			
			ChangeAvataData ();
			
			// Notify reads character.id and character.name, so a character with the chosen id must
			// have been found by this point.
			Notify ();
			
			list[0] = "STAND"; 				// 立ち
			list[1] = "WALK"; 				// 歩く
			list[2] = "FROLIC"; 			// たわむれる
			list[3] = "SERVE"; 				// ふるまう
			list[4] = "DANCE"; 				// ダンス
			list[5] = "SHY"; 				// 照れる
			list[6] = "KISS_TRHOW"; 		// キスを投げる
			list[7] = "BYEBYE"; 			// パタパタ
			list[8] = "BOW"; 				// おじぎ
			list[9] = "YAWN"; 				// あくび
			list[10] = "GET_ON_HEAD"; 		// 何かを頭に乗せる
			list[11] = "SCRATCH_HEAD"; 		// 頭をかく
			list[12] = "SURPRISE"; 			// びっくり
			list[13] = "DISAPPOINTED"; 		// がっかり
			list[14] = "ANGRY"; 			// おこ
			list[15] = "DRINK_GLASS"; 		// コップを持つ→飲む
			list[16] = "SERVE_GOODMOOD"; 	// めっちゃ笑顔でふるまう
			list[17] = "THINK"; 			// 考え中
			list[18] = "SNEEZE"; 			// くしゃみ
			list[19] = "CAT"; 				// ねこ
			list[20] = "SLEEPY"; 			// 眠い
			list[21] = "SLEEPING"; 			// 寝る
			list[22] = "SLEEP"; 			// 寝るポーズだが切り替えなし
			list[23] = "WAKEUP"; 			// 起きる
			list[24] = "DELICIOUS"; 		// おいしい
			list[25] = "CRY"; 				// 泣く
			list[26] = "LAUGH"; 			// 爆笑
			list[27] = "GLAD"; 				// 嬉しい
			list[28] = "MAY_DROP"; 			// 落ちたわかんね
			list[29] = "SEAT"; 				// こだわり位置に着く
			list[30] = "SIT"; 				// 椅子に座る
			list[31] = "STANDUP"; 			// 椅子から立って元の位置に戻る
			list[32] = "SERVE_SKIP"; 		// ふるまってから、スキップ
			list[33] = "EAT"; 				// 食べる
			list[34] = "GYM"; 				// 筋トレ
			list[35] = "BORED";				// 退屈
			list[36] = "SPICE";				// かっこつけ
			list[37] = "NOD"; 				// うなずき
			list[38] = "SLOBBER"; 			// よだれ
			list[39] = "JUMP"; 				// ジャンプ
			list[40] = "GIVE"; 				// お皿を置く
			list[41] = "GET"; 				// お皿を取る
			list[42] = "TABERU_FLOOR"; 		// 床でたべる
			list[43] = "DOUZO"; 			// どうぞ
			list[44] = "FROLIC2";			// たわむれる（喜）
			list[45] = "UNADUKU_SHORT"; 	// うなづき（短）
			list[46] = "THINK_REVERSE"; 	// 考え中（右）
			list[47] = "ANGRY_JONY"; 		// ジョニー悔る
			list[48] = "GLAD_REVERSE"; 		// 嬉しい（右）
			list[49] = "KOMARU"; 			// こまる
			list[50] = "GAKKARI_NON"; 		// がっかり（駆）
			list[51] = "DELICIOUS_MALE"; 	// 美味しい（男）
			
			// ここからリスト
			listStyle.normal.textColor = Color.white;		// 文字色を白に
			
			// A 2x2 texture used as the hover background of the popup entries.
			Texture2D tex = new Texture2D(2, 2);		// 単色テクスチャ
			listStyle.hover.background = tex;			// hover時の背景
			listStyle.onHover.background = tex;			// hoverのONの物に
			listStyle.padding.left = listStyle.padding.right = listStyle.padding.top = listStyle.padding.bottom = 4;
			
			// The table is built only once per controller instance, so a repeated OnLoad neither
			// adds duplicate keys nor resets the popup page.
			if (play_action_dictionary == null) {
				play_action_dictionary = new Dictionary<string, AvatarAnimation>();
				// Keys are read from list, so each popup entry maps to its animation by its
				// position in list.
				play_action_dictionary.Add(list[0], AvatarAnimation.STAND );
				play_action_dictionary.Add(list[1], AvatarAnimation.WALK );
				play_action_dictionary.Add(list[2], AvatarAnimation.FROLIC );
				play_action_dictionary.Add(list[3], AvatarAnimation.SERVE );
				play_action_dictionary.Add(list[4], AvatarAnimation.DANCE );
				play_action_dictionary.Add(list[5], AvatarAnimation.SHY );
				play_action_dictionary.Add(list[6], AvatarAnimation.KISS_TRHOW );
				play_action_dictionary.Add(list[7], AvatarAnimation.BYEBYE );
				play_action_dictionary.Add(list[8], AvatarAnimation.BOW );
				play_action_dictionary.Add(list[9], AvatarAnimation.YAWN );
				play_action_dictionary.Add(list[10], AvatarAnimation.GET_ON_HEAD );
				play_action_dictionary.Add(list[11], AvatarAnimation.SCRATCH_HEAD );
				play_action_dictionary.Add(list[12], AvatarAnimation.SURPRISE );
				play_action_dictionary.Add(list[13], AvatarAnimation.DISAPPOINTED );
				play_action_dictionary.Add(list[14], AvatarAnimation.ANGRY );
				play_action_dictionary.Add(list[15], AvatarAnimation.DRINK_GLASS );
				play_action_dictionary.Add(list[16], AvatarAnimation.SERVE_GOODMOOD );
				play_action_dictionary.Add(list[17], AvatarAnimation.THINK_NON );
				play_action_dictionary.Add(list[18], AvatarAnimation.SNEEZE );
				play_action_dictionary.Add(list[19], AvatarAnimation.CAT );
				play_action_dictionary.Add(list[20], AvatarAnimation.SLEEPY );
				play_action_dictionary.Add(list[21], AvatarAnimation.SLEEPING );
				play_action_dictionary.Add(list[22], AvatarAnimation.SLEEP );
				play_action_dictionary.Add(list[23], AvatarAnimation.WAKEUP );
				play_action_dictionary.Add(list[24], AvatarAnimation.DELICIOUS );
				play_action_dictionary.Add(list[25], AvatarAnimation.CRY );
				play_action_dictionary.Add(list[26], AvatarAnimation.LAUGH );
				play_action_dictionary.Add(list[27], AvatarAnimation.GLAD );
				play_action_dictionary.Add(list[28], AvatarAnimation.MAY_DROP);
				play_action_dictionary.Add(list[29], AvatarAnimation.SEAT);
				play_action_dictionary.Add(list[30], AvatarAnimation.SIT);
				play_action_dictionary.Add(list[31], AvatarAnimation.STANDUP);
				play_action_dictionary.Add(list[32], AvatarAnimation.SERVE_SKIP);
				play_action_dictionary.Add(list[33], AvatarAnimation.EAT);
				play_action_dictionary.Add(list[34], AvatarAnimation.GYM);
				play_action_dictionary.Add(list[35], AvatarAnimation.BORED);
				play_action_dictionary.Add(list[36], AvatarAnimation.SPICE);
				play_action_dictionary.Add(list[37], AvatarAnimation.NOD);
				play_action_dictionary.Add(list[38], AvatarAnimation.SLOBBER);
				play_action_dictionary.Add(list[39], AvatarAnimation.JUMP);
				play_action_dictionary.Add(list[40], AvatarAnimation.GIVE);
				play_action_dictionary.Add(list[41], AvatarAnimation.GET);
				play_action_dictionary.Add(list[42], AvatarAnimation.TABERU_FLOOR);
				play_action_dictionary.Add(list[43], AvatarAnimation.DOUZO);
				play_action_dictionary.Add(list[44], AvatarAnimation.FROLIC2);
				play_action_dictionary.Add(list[45], AvatarAnimation.UNADUKU_SHORT);
				play_action_dictionary.Add(list[46], AvatarAnimation.THINK_REVERSE);
				play_action_dictionary.Add(list[47], AvatarAnimation.ANGRY_JONY);
				play_action_dictionary.Add(list[48], AvatarAnimation.GLAD_REVERSE);
				play_action_dictionary.Add(list[49], AvatarAnimation.KOMARU);
				play_action_dictionary.Add(list[50], AvatarAnimation.GAKKARI_NON);
				play_action_dictionary.Add(list[51], AvatarAnimation.DELICIOUS_MALE);
				
				// Called after the table is built, so the popup starts with entries 0-25 and
				// _animeNum moves to 1.
				_ChangeAnimationList();
			}
        }
		
		//アニメーション一覧
		void OnGUI()
		{
			// リスト選択時に実行
			if(PopupList.List (rect, ref showList, ref listEntry, new GUIContent("Please Select Action"), _selectList, listStyle, ()=>{
				// The callback and the true branch below write the same entry to both
				// _selectAnimation and the label text.
				_selectAnimation =  _selectList[listEntry];
				charaAnimationNameText.text = _selectList[listEntry];
			}))
			{
				_selectAnimation =  _selectList[listEntry];
				charaAnimationNameText.text = _selectList[listEntry];
			}

			// Plays whatever name is currently selected; nothing happens if none has been picked.
			if (GUI.Button(new Rect(230, 10, 200, 50), "Play Animation")) {
				DressUpDebugAvatar ();
			}
			
			// Toggles the popup between the two halves of list.
			if (GUI.Button(new Rect(10, 400, 150, 50), "Change Animation List")) {
				_ChangeAnimationList();
			}
		}
		
		/// <summary>
		/// Copies one half of list into _selectList and advances _animeNum. Example: with _animeNum
		/// 1 and length 26, step is 26, so i from 0 to 25 copies list[26] through list[51].
		/// _animeNum then becomes 2 and wraps to 0, so the next press shows list[0] through
		/// list[25] again.
		/// </summary>
		void _ChangeAnimationList()
		{
			// Cleared first so any slot the loop does not fill reads null.
			Array.Clear(_selectList, 0, _selectList.Length);
			
			var length = _selectList.Length;
			for (int i = 0; i < length; ++i) {
				int step = _animeNum * length;
				// Stops before reading past the end of list; the remaining slots stay cleared and
				// _animeNum is not advanced.
				if (list.Length < step + i) {
					return;
				}
				_selectList[i] = list[step + i];
			}
			
			_animeNum++;
			if (_animeNum == 2) {
				_animeNum = 0;
			}
		}

		/// <summary>
		/// Waits for the service to load, copies its items into a new list, then selects the entry
		/// for the current charaId; OnLoad awaits this before using the character.
		/// </summary>
		public IEnumerator RequestCharaMaster()
		{
			yield return StartCoroutine(charaService.RequestCharaList());
			charaList = new List<DebugCharacterAvatar>(charaService.Items);
			ChangeAvataData ();
		}

		public void ChangeAvataData()
		{
			// With no characters loaded, the current character is left as it is.
			if (charaList == null || charaList.Count == 0)
				return;
			// Replaces character only when an entry with charaId exists; for example, an id of 99
			// that is absent from the list leaves the previous character shown.
			if (charaList.Exists((DebugCharacterAvatar item) => { return item.id == charaId; }))
			{
				character = charaList.Find((DebugCharacterAvatar item) => { return item.id == charaId; });
			}
		}

		/// <summary>
		/// Switches character by an id given as text; int.Parse throws on non-numeric text before
		/// any state changes.
		/// </summary>
		public void SetChara(string changeId)
		{
			charaId = int.Parse(changeId);
			ChangeAvataData ();
			Notify ();
		}

		public void Notify()
		{
			// Sets the character and its id and name for bound views, then a single Notify pushes
			// all three.
			Dispatcher.Set("Character", character);
			Dispatcher.Set("CharacterId", character.id);
			Dispatcher.Set("CharacterName", character.name);
			Dispatcher.Notify();
		}
		
		public void DressUpDebugAvatar()
		{
			// Returns early when nothing is selected, when OnLoad has not yet built the table, or
			// when the name is missing from the table.
			if (_selectAnimation == null || play_action_dictionary == null || !play_action_dictionary.ContainsKey(_selectAnimation)) {
				return;
			}
			
			AvatarAnimation chara_anime = play_action_dictionary[_selectAnimation];
			// The animation is played on charaAvatarView directly rather than through a dispatcher
			// value.
			charaAvatarView.PlayAnimation(chara_anime);
			dispatcher.Notify();
		}
	}
}
