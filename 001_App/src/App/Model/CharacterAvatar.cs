/*
 * Extends UserAvatar with an id and a name for a character.
 */
namespace App.Model
{
	/// <summary>
	/// ナビなどに出るキャラクターのアバター
	/// </summary>
	public class CharacterAvatar : UserAvatar
	{
		public int id;
		public string name;
	}
}
