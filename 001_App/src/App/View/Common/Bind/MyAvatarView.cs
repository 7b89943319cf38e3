namespace App.View.Common.Bind
{
	/// <summary>
	/// 自分のアバター。コントローラーが dispatcher に "MyAvatar" で渡した服装を着せる
	/// </summary>
	public class MyAvatarView : AvatarViewBase
	{
		public const string MY_AVATAR_PATH = "MyAvatar";

		public override void Awake()
		{
			if (string.IsNullOrEmpty(BindPath)) {
				BindPath = MY_AVATAR_PATH;
			}
			base.Awake();
		}
	}
}
