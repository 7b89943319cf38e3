/*
 * Inquiry data of email, subject and body, settable only by this class or subclasses.
 */
namespace App.Model
{
	public class Inquiry : ModelBase
	{
		public Inquiry()
		{
		}

		public string email		{ get; protected set; }
		public string subject	{ get; protected set; }
		public string body		{ get; protected set; }
	}
}
