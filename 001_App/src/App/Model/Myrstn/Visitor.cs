/*
 * Holds a friend visiting the restaurant, with their avatar, profile text and whether they can
 * help.
 */
namespace App.Model.Myrstn
{
	/// <summary>
	/// マイレストランに来ている友達
	/// </summary>
	public class Visitor : ModelBase
	{
		public int uid;
		public UserAvatar avatar;
		public string profile;
		public bool canHelp;		// お手伝いできるか

		public bool hasProfile()
		{
			return !string.IsNullOrEmpty(profile);
		}
	}
}
