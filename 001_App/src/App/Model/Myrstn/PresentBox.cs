/*
 * Represents one present box entry and checks, through an ItemMaxQuantity built from it, whether
 * receiving it stays within holding limits.
 */
namespace App.Model.Myrstn
{
	/// <summary>
	/// プレゼントボックスの1件
	/// </summary>
	public class PresentBox : ModelBase
	{
		public int id;
		public string type;			// "avatar" / "interior" / "recipe" / "food" / "consume" / "peco" ...
		public int target_id;
		public int target_num;
		public string name;
		public string description;
		public string timestamp;	// 受け取った日時
		public string remainDate;	// 受け取り期限

		public Common.ItemMaxQuantity ItemMaxQuantity
		{
			// A fresh ItemMaxQuantity is created on every read of this property.
			get { return Common.ItemMaxQuantity.CreateFromPresentBox(this); }
		}

		// 持てる数を超えないか
		public bool CanReceive()
		{
			return ItemMaxQuantity.CanIncrease();
		}

		public string TypeName()
		{
			return Localization.instance.Get("Common_Type_" + type);
		}

		public string DisplayName()
		{
			// An empty or null name falls back to the localized label for type.
			return string.IsNullOrEmpty(name) ? TypeName() : name;
		}
	}
}
