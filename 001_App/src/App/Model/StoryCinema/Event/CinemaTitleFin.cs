namespace App.Model.StoryCinema.Event {
	using App.Model.StoryCinema.Other;

	/**
	 * タイトルが終わった事を示す
	 */
	public class CinemaTitleFin : CinemaSequence {
		/// <summary>
		/// Marker step only; it adds no behaviour to CinemaSequence.
		/// </summary>
		public CinemaTitleFin():base() {
		}
	}
}
