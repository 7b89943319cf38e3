using App.Util.Animation;
using App.Model.StoryCinema;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

namespace App.View.StoryCinema
{
	/// <summary>
	/// Holds only widget references for a talk bubble. The question_ fields form a second name
	/// plate set, separate from name_plate.
	/// </summary>
	public class TalkClowdView : CinemaViewBase
	{
		/// <summary>
		/// ラベル
		/// </summary>
		public Common.TextView	label;
		/// <summary>
		/// 名前プレート
		/// </summary>
		public GameObject		name_plate;
		/// <summary>
		/// 名前プレートのラベル
		/// </summary>
		public Common.TextView	label_name;
		/// <summary>
		/// 名前プレートのスプライト
		/// </summary>
		public UISprite			sprite_name_plate;
		/// <summary>
		/// 吹き出しスプライト
		/// </summary>
		public UISprite			sprite_clowd;
		/// <summary>
		/// 吹き出しスプライト（内側）
		/// </summary>
		public UISprite			sprite_clowd_inner;

		/// <summary>
		/// 名前プレート
		/// </summary>
		public GameObject		question_name_plate;
		/// <summary>
		/// 名前プレートのラベル
		/// </summary>
		public Common.TextView	question_label_name;
		/// <summary>
		/// 名前プレートのスプライト
		/// </summary>
		public UISprite			question_sprite_name_plate;
	}
}
