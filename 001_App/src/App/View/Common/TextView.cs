/*
 * A UILabel that takes its color, point size and font prefab path from enum settings through
 * lookup tables, and swaps the dynamic font of its two default font sets to match the current
 * language. At start OnLocalize loads a font from Resources at Fonts/{fontName}/{language}, caches
 * it by path in a static table and sets it on this label's font. The static Localize does the same
 * for every UIFont prefab under Fonts/Prefabs/Default. UpdateTextWidthSize narrows the horizontal
 * scale once the label grows past limitWidthSize.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using App.Controller;
using App.Model;
using App.Util;

namespace App.View.Common
{
    public class TextView : UILabel
    {
		/// <summary>
		/// Resources path pattern, filled as Fonts/{fontName}/{language} in GetFont and as
		/// Fonts/Prefabs/Default in Localize.
		/// </summary>
		private const string FONT_RESOURCES_PATH = "Fonts/{0}/{1}";

		/// <summary>
		/// Zero or less turns the scaling in UpdateTextWidthSize off.
		/// </summary>
		public int limitWidthSize; // 最大Width値、これを上回ると、Widthが小さくなりすぎるのでTextの拡大率を下げる
		public TextView.FontName fontName;
		public TextView.FontSize fontSize;
		public TextView.FontColor fontColor;

		/// <summary>
		/// Last language applied by the static Localize, shared by all instances, so a repeat call
		/// with the same language returns at once.
		/// </summary>
		private static string mLanguage;
		
		/// <summary>
		/// Stays zero until UpdateTextWidthSize first captures the transform's scale; a zero vector
		/// means it has not been captured yet.
		/// </summary>
		protected Vector3 originLocalScale = new Vector3();

		/// <summary>
		/// Default and SecondDefault map to a folder that GetFontPath extends with the font name
		/// and size; the other entries are full paths without the extension. Each FontName member
		/// has an entry, and a new member without one makes GetFontDefaultPath throw
		/// KeyNotFoundException.
		/// </summary>
		protected Dictionary< TextView.FontName, string > fontDefaultPath = new Dictionary< TextView.FontName , string >()
		{
			{ TextView.FontName.Default		, "Assets/Resources/Fonts/Prefabs" },
			{ TextView.FontName.SecondDefault		, "Assets/Resources/Fonts/Prefabs" },
			{ TextView.FontName.HeaderNumLevel	, "Assets/Fonts/CommonHeader/head_font_num_level" },
			{ TextView.FontName.HeaderNumExp	, "Assets/Fonts/CommonHeader/head_level_bar_num" },
			{ TextView.FontName.HeaderNumLife	, "Assets/Fonts/CommonHeader/head_life_bar_num" },
			{ TextView.FontName.FriendNumLevel	, "Assets/Fonts/FriendList/fri_lv_num" },
			{ TextView.FontName.HelperNum		, "Assets/Fonts/Helper/helper_num" },
		};

		/// <summary>
		/// Point sizes used as the file name of default font prefabs; a FontSize member missing
		/// here throws on lookup.
		/// </summary>
		protected Dictionary< TextView.FontSize, int > fontSizes = new Dictionary< TextView.FontSize , int >()
		{
			{ TextView.FontSize.Medium		, 20 },
			{ TextView.FontSize.Small		, 18 },
			{ TextView.FontSize.ExtraSmall	, 16 },
			{ TextView.FontSize.Large		, 22 },
			{ TextView.FontSize.ExtraLarge	, 24 },
			{ TextView.FontSize.Extra2Large	, 26 },
			{ TextView.FontSize.Extra3Large	, 28 },
			{ TextView.FontSize.Extra4Large	, 30 },
			{ TextView.FontSize.Extra5Large	, 32 },
			{ TextView.FontSize.Level		, 48 },
			{ TextView.FontSize.MaximumLarge ,50 },
		};

		/// <summary>
		/// Default and DarkBrown hold the same color. A FontColor member without an entry makes
		/// GetFontColor throw.
		/// </summary>
		protected Dictionary<TextView.FontColor, Color> fontColors = new Dictionary<TextView.FontColor, Color>()
		{
			{ TextView.FontColor.Default, new Color(0.505882359f, 0.2901961f, 0.1450980407f, 1f) },
			{ TextView.FontColor.Red, new Color(1f, 0f, 0f, 1f) },
			{ TextView.FontColor.White, new Color(1f, 1f, 1f, 1f) },
			{ TextView.FontColor.Black, new Color(0f, 0f, 0f, 1f) },
			{ TextView.FontColor.Orange, new Color(1f, 0.6470588f, 0f, 1f) },
			{ TextView.FontColor.Pink, new Color(1f, 0.3529412f, 0.5372549f, 1f) },
			{ TextView.FontColor.LiteBlue, new Color(0.2f, 0.7372549f, 0.99215686f, 1f) },
			{ TextView.FontColor.CeruleanBlue, new Color(0.13333334f, 0.54901963f, 0.8745098f, 1f) },
			{ TextView.FontColor.DarkPink, new Color(0.8745098f, 0.37254903f, 0.52156866f, 1f) },
			{ TextView.FontColor.DarkBlue, new Color(0.03529412f, 0.6156863f, 0.88235295f, 1f) },
			{ TextView.FontColor.DarkGray, new Color(0.27058825f, 0.27058825f, 0.27058825f, 1f) },
			{ TextView.FontColor.Gray, new Color(0.4745098f, 0.4745098f, 0.4745098f, 1f) },
			{ TextView.FontColor.Yellow, new Color(0.99607843f, 0.9137255f, 0.4862745f, 1f) },
			{ TextView.FontColor.LiteGreen, new Color(0.49803922f, 0.7921569f, 0.02745098f, 1f) },
			{ TextView.FontColor.DarkOrange, new Color(0.88235295f, 0.50980395f , 0.38039216f, 1f) }, 
			{ TextView.FontColor.DarkBrown, new Color(0.505882359f, 0.2901961f, 0.1450980407f, 1f) },
			{ TextView.FontColor.Green, new Color(0.32941177f, 0.68235296f, 0.21176471f, 1f) }, //84,174,54
			{ TextView.FontColor.RosePink, new Color(0.95686275f, 0.4f, 0.42352942f, 1f) }, //244,102,108
		};

		public Color GetFontColor()
		{
    		return fontColors[ this.fontColor ];
		}

        /// <summary>
		/// 文字色変更(後n号機)
		/// </summary>
		/// <param name="_color_name">Color name.</param>
		public void setFontColor(FontColor _color_name) {
			// The field is set first because GetFontColor reads it.
			this.fontColor = _color_name;
			this.color = GetFontColor();
		}

		/// <summary>
		/// Example: Default with Medium gives "Assets/Resources/Fonts/Prefabs/Default/20.prefab",
		/// while HelperNum gives "Assets/Fonts/Helper/helper_num.prefab" whatever the size.
		/// </summary>
		public string GetFontPath()
		{
			if ( this.fontName == TextView.FontName.Default || this.fontName == FontName.SecondDefault)
			{
    			return string.Format( "{0}/{1}/{2}.prefab",
    				GetFontDefaultPath(),
    				this.fontName,
    				GetFontSize()
    			);
			}
			else
			{
				return string.Format( "{0}.prefab", GetFontDefaultPath() );
			}
		}
		
		public enum FontName
		{
			Default,
			SecondDefault,
			HeaderNumLevel,
			HeaderNumExp,
			HeaderNumLife,
			FriendNumLevel,
			HelperNum,
			
		}

		public enum FontSize
		{
			Medium,
			Small,
			ExtraSmall,
			Large,
			ExtraLarge,
			Extra2Large,
			Extra3Large,
			Extra4Large,
			Extra5Large,
			Level,
			MaximumLarge,

		}

		
		//二号機追加色
		public enum FontColor
		{
			Default,
			Red,
			White,
			Black,
			Orange,
			Pink,
			LiteBlue,
			CeruleanBlue,
			DarkPink,
			DarkBlue,
			DarkGray,
			Gray,
			Yellow,
			LiteGreen,
			DarkOrange,
			DarkBrown,
			Green,
			RosePink,

		}

		public override void MarkAsChanged()
		{
			base.MarkAsChanged();
		}

		protected override void OnStart()
		{
			base.OnStart();

			// A null Localization instance makes OnLocalize return with no change.
			OnLocalize(Localization.instance);
        }

		/// <summary>
		/// UI 描画が終わった時に derived クラスで呼び出される。
		/// "text" 文字列値を見ながら、"verts" (vertices) と "uvs" リストを編集します。
		/// IMPORTANT: verts+uvs は常に設定されて背中合わせ (鏡写し) でなければなりません!
		/// </summary>
		/// <param name="verts"></param>
		/// <param name="uvs"></param>
		/// <param name="cols"></param>
		public override void OnFill( BetterList<Vector3> verts,  BetterList<Vector2> uvs,  BetterList<Color32> cols )
		{
			base.OnFill( verts, uvs, cols );
		}
		
		/// <summary>
		/// Loaded fonts keyed by full Resources path, shared by all labels and never cleared in
		/// this class.
		/// </summary>
		private static Dictionary<string, Font> fontList= new Dictionary<string, Font>();

		public static void Localize(string language)
		{
			if (mLanguage == language)  return;
			// Only the Default font set is relocalized here; SecondDefault prefabs are left alone.
			Localize(FontName.Default.ToString(), language);
			mLanguage = language;
		}
		
		private static void Localize(string fontName, string language)
		{
			// 指定言語のフォントを取得
			Font font = GetFont(fontName, language);
			if (font == null) return;
			
			// メモリ上にある指定フォント情報を引っ張ってきて、置き換えます。
			UnityEngine.Object[] list = Resources.LoadAll( string.Format(FONT_RESOURCES_PATH,"Prefabs",fontName), typeof(UIFont) );
			foreach (UnityEngine.Object o in list)
			{
				var uiFont = o as UIFont;
				// The loaded font's asset name is the last path segment, which is the language, so
				// prefabs already holding it are skipped.
				if(uiFont.dynamicFont == null || uiFont.dynamicFont.name != language)
				{
					uiFont.dynamicFont = font;
				}
			}
		}
		
		
		public void UpdateTextWidthSize()
		{
			if (limitWidthSize <= 0)
			{
				return;
			}

			// The scale is captured only once, so later changes to localScale made elsewhere are
			// overwritten by the saved value.
			if (originLocalScale == new Vector3())
			{
				this.originLocalScale = transform.localScale;
			}

		    var diff = width - limitWidthSize;

		    if ( diff > 0 )
		    {
		        Vector3 scale      = originLocalScale;
		        // Example: width 300 with limit 200 gives ratio 1.5, so x becomes scale.x minus
		        // half of scale.x, half the original; y and z stay.
		        var       widthRatio = width / (float)limitWidthSize;

		        transform.localScale = new Vector3( scale.x - ( scale.x * ( widthRatio - 1.0f ) ), scale.y, scale.z );
		    }
		    else
		    {
		        // Within the limit the captured scale is restored, undoing any earlier shrink.
		        transform.localScale = originLocalScale;
		    }
		}
		
		private static Font GetFont(string fontName, string language)
		{
			Font font;
			string path = string.Format(FONT_RESOURCES_PATH, fontName, language);
			// A missing font is not cached, so every later call loads again and logs again.
			if (!fontList.TryGetValue(path, out font))
			{
				font = Resources.Load(path) as Font;
				
				if (font == null) 
				{
					Debug.LogWarning(string.Format("undefined font. path:{0}", path));
					return null;
				}
				fontList.Add(path, font);
			}
			return font;
		}

		protected string GetFontDefaultPath()
		{
    		return this.fontDefaultPath[ this.fontName ];
		}

		
		protected int GetFontSize()
		{
    		return this.fontSizes[ this.fontSize ];
		}

        /// <summary>
		/// 表示アップデート
		/// </summary>
		private void OnLocalize( Localization loc )
		{
			if( null == loc )
			{
				return;
			}

			var localizingLanguage = loc.currentLanguage;
			// Only the two default font sets localize; the numeric bitmap fonts return here.
			if ( this.fontName != TextView.FontName.Default && this.fontName != FontName.SecondDefault)
			{
				return;
			}
			
			// Reads font.dynamicFont with no null check, so the label needs a font that already
			// has a dynamic font.
			if (this.font.dynamicFont.name == localizingLanguage)
			{
				return;
			}
			
			// 指定言語のフォントを取得
			Font font = GetFont(this.fontName.ToString(), localizingLanguage);
			if (font == null) return;
			
			// Changes the shared UIFont object, so any other label referencing the same UIFont
			// sees the new font too.
			this.font.dynamicFont = font;
			
		}
    }
}
