/*
 * Holds a notice column's type string and label string as plain public fields.
 */
namespace App.Model
{
	public class NoticeColumn {
		public string type;
		public string label;
	}
}
