/*
 * Event payload that carries a single stamina consumption amount.
 */
namespace App.Model.Floor.Events
{
	public class StaminaOut : ModelBase
	{
		public int consume_stamina;        
	}
}
