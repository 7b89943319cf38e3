/*
 * Event payload that carries a single visitor message string.
 */
namespace App.Model.Floor.Events
{
	public class VisitorMsg : ModelBase
	{
		public string msg;
	}
}
