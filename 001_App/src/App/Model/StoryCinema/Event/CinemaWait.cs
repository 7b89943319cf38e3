/*
 * Pause step before the next element: a normal run passes itself to WaitScene, auto mode to
 * WaitSceneWithAutoRestart, carrying the wait time.
 */
namespace App.Model.StoryCinema.Event {
	using App.Controller.StoryCinema;
	/**
	 * 次の要素を読み込むまでのウエイトタイム
	 */
	public class CinemaWait : CinemaSequence {

		public float wait;
		
		public CinemaWait() : base() {
		}
		public override bool run( DrawAreaController controller ) {
			base.run(controller);
			controller.WaitScene( this );
			return true;
		}
		public override bool runAutoMode( DrawAreaController controller ) {
			base.runAutoMode(controller);
			controller.WaitSceneWithAutoRestart( this );
			return true;
		}
	}
}
