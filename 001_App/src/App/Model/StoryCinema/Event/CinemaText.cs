/*
 * A cinema sequence step that shows one speech-bubble line: it stores the speaker, text, bubble
 * color and display speed as plain ints, and turns the color into a sprite name and a Unity color
 * through per-instance lookup tables built on first use. In normal play run sends the line to the
 * controller's TalkLine with TRAN_MODE.OFF, in auto mode with TRAN_MODE.ON, and Interrupt hands it
 * to SkipTalkLine with the inherited tran_mode.
 */
namespace App.Model.StoryCinema.Event {
	using UnityEngine;
	using System.Collections.Generic;
	using App.Controller.StoryCinema;

	/**
	 * ふき台詞
	 */
	public class CinemaText : CinemaSequence {

		/* フキのカラー */
		public enum FRAME_COLOR {
			BLACK	= 1,
			WHITE 	= 2,
			PINK	= 3,
			RED		= 4,
			ORANGE	= 5,
			YELLOW	= 6,
			GREEN	= 7,
			BLUE	= 8,
			PURPLE	= 9,						
			GRAY	= 10
		};

		/* 台詞の速度 */
		public enum MSG_SPEED {
			NORMAL = 1,
			SLOW = 2,
			FAST = 3
		};

		#region field declaration.

		/// <summary>
		/// Sprite name prefixes; each is joined with the two-letter suffix from getColorSpriteName,
		/// so RED gives "cnm_fuki_pi" for the bubble and "cnm_namebox_pi" for the name plate.
		/// </summary>
		private const string CLOWD_SPRITE_NAME_PLEFIX = "cnm_fuki_";
		private const string NAME_PLATE_SPRITE_NAME_PLEFIX = "cnm_namebox_";

		public enum TALK_MODE {
			NORMAL			= 1,
			QUESTION_NAME	= 2
		};

		public int character_type;


		/* キャラクターID */
		public int character_id;
		/* 任意ネームで設定された場合の名前 */
		public string text;
		/* キャラクターの名前台詞 */
		public int talk_mode;
		/* フレームのカラー */
		public int frame_color;
		/* 台詞の速度 */
		public int speed;

		/// <summary>
		/// Both tables stay null until the first lookup and are then filled once per instance; a
		/// FRAME_COLOR outside the ten listed values, such as a frame_color int of 0 cast to the
		/// enum, throws KeyNotFoundException.
		/// </summary>
		private Dictionary<FRAME_COLOR, string> color_sprite_dictionary = null;
		private Dictionary<FRAME_COLOR, Color> color_map_dictionary = null;

		#endregion

		#region public method
		public CinemaText():base() {
		}

		public string getColorSpriteName(FRAME_COLOR key) {
			if ( this.color_sprite_dictionary == null ) {
				this.color_sprite_dictionary = new Dictionary<FRAME_COLOR, string>();
				this.color_sprite_dictionary.Add( FRAME_COLOR.BLACK, "pi" );
				this.color_sprite_dictionary.Add( FRAME_COLOR.WHITE, "ye" );
				this.color_sprite_dictionary.Add( FRAME_COLOR.PINK, "pi" );
				this.color_sprite_dictionary.Add( FRAME_COLOR.RED, "pi" );
				this.color_sprite_dictionary.Add( FRAME_COLOR.ORANGE, "ye" );
				this.color_sprite_dictionary.Add( FRAME_COLOR.YELLOW, "ye" );
				this.color_sprite_dictionary.Add( FRAME_COLOR.GREEN, "pi" );
				this.color_sprite_dictionary.Add( FRAME_COLOR.BLUE, "ye" );
				this.color_sprite_dictionary.Add( FRAME_COLOR.PURPLE, "pi" );
				this.color_sprite_dictionary.Add( FRAME_COLOR.GRAY, "ye" );
			}

			return this.color_sprite_dictionary[key];
		}

		public Color getColor(FRAME_COLOR key) {
			if ( this.color_map_dictionary == null ) {
				this.color_map_dictionary = new Dictionary<FRAME_COLOR, Color>();
				this.color_map_dictionary.Add( FRAME_COLOR.BLACK, new Color(43, 43, 43, 255) );
				this.color_map_dictionary.Add( FRAME_COLOR.WHITE, new Color(168, 168, 168, 255) );
				this.color_map_dictionary.Add( FRAME_COLOR.PINK, new Color(229, 88, 118, 255) );
				this.color_map_dictionary.Add( FRAME_COLOR.RED, new Color(178, 56, 56, 255) );
				this.color_map_dictionary.Add( FRAME_COLOR.ORANGE, new Color(229, 193, 41, 255) );
				this.color_map_dictionary.Add( FRAME_COLOR.YELLOW, new Color(222, 148, 18, 255) );
				this.color_map_dictionary.Add( FRAME_COLOR.GREEN, new Color(84, 155, 61, 255) );
				this.color_map_dictionary.Add( FRAME_COLOR.BLUE, new Color(76, 103, 216, 255) );
				this.color_map_dictionary.Add( FRAME_COLOR.PURPLE, new Color(156, 91, 206, 255) );
				this.color_map_dictionary.Add( FRAME_COLOR.GRAY, new Color(119,80,58, 255) );
			}

			// The table holds 0–255 components while Unity colors use 0–1, so every channel
			// including alpha is divided by 255: BLACK (43, 43, 43, 255) becomes about (0.169,
			// 0.169, 0.169, 1).
			float base_rgb = 255;
			Color color = this.color_map_dictionary[key];
			color.r /= base_rgb;
			color.g /= base_rgb;
			color.b /= base_rgb;
			color.a /= base_rgb;

			return color;
		}

		/// <summary>
		/// Characters shown per second: SLOW gives 35, FAST gives 100, and NORMAL or any other
		/// speed value falls through to 70.
		/// </summary>
		public int GetMsgNumPerSecond() {
			int ret = 1;
			if (this.speed == (int)MSG_SPEED.SLOW)
			{
				ret = 35;
			}
			else if (this.speed == (int)MSG_SPEED.FAST)
			{
				ret = 100;
			}
			else
			{
				ret = 70;
			}

			return ret;
		}

		public string getClowdSpriteNameWithColor(FRAME_COLOR key) {
			return CLOWD_SPRITE_NAME_PLEFIX + this.getColorSpriteName(key);
		}

		public string getNamePlateSpriteNameWithColor( FRAME_COLOR key ) {
			return NAME_PLATE_SPRITE_NAME_PLEFIX + this.getColorSpriteName(key); 
		}

		public override bool run( DrawAreaController controller ) {
			base.run(controller);
			controller.TalkLine( this, TRAN_MODE.OFF );
			return true;
		}
		public override bool runAutoMode( DrawAreaController controller ) {
			base.runAutoMode(controller);
			controller.TalkLine( this, TRAN_MODE.ON );
			return true;
		}

		public override void Interrupt( DrawAreaController controller ) {
			controller.SkipTalkLine( this, this.tran_mode );
		}


		#endregion
	}
}
