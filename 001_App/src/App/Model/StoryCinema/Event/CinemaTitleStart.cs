/*
 * Empty marker step for the start of the title, adding nothing to its base.
 */
namespace App.Model.StoryCinema.Event {

	/**
 	 * タイトルが始まった事を示す
 	 */
	public class CinemaTitleStart : CinemaSequence {
		public CinemaTitleStart():base() {
		}
	}
}
