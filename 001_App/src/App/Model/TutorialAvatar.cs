/*
 * Data holders for tutorial avatar editing: female and male item arrays, plus face, hair and dress
 * groups, each a BoxItems wrapping an IBoxItem array.
 */
namespace App.Model
{
	using LitJson;

	//チュートリアルで使用される
	//着せ替え編集用データ
	using App.Model.ItemBox;

	public class TutorialAvatar : ModelBase
	{
		public IBoxItem[] female_avatar;
		public IBoxItem[] male_avatar;

		public BoxItems[] face_avatars;
		public BoxItems[] hair_avatars;
		public BoxItems[] dress_avatars;

		public TutorialAvatar()
			: base()
		{ }
	}
	public class BoxItems : ModelBase
	{
		public IBoxItem[] avatar;

		public BoxItems()
			: base()
		{ }
	}

}
