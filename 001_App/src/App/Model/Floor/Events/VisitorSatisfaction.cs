/*
 * Event payload that carries one message string for a visitor's satisfaction.
 */
namespace App.Model.Floor.Events
{
	public class VisitorSatisfaction : ModelBase
	{
		public string message;
	}
}
