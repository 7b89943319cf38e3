/*
 * Empty marker step for the end of the title, adding nothing to its base.
 */
namespace App.Model.StoryCinema.Event {

	/**
	 * タイトルが終わった事を示す
	 */
	public class CinemaTitleFin : CinemaSequence {
		public CinemaTitleFin():base() {
		}
	}
}
