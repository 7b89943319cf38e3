/*
 * In auto mode, runs the base step and then has the controller advance automatically to the next
 * sequence.
 */
namespace App.Model.StoryCinema.Event {
	using App.Controller.StoryCinema;

	public class CinemaTranStart : CinemaSequence {
		public CinemaTranStart() : base() {
		}
		public override bool runAutoMode( DrawAreaController controller ) {
			base.runAutoMode(controller);
			controller.ChangeStatusAutoNextSequence();
			return true;
		}
	}
}
