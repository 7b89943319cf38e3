/*
 * A cinema step that plays, or skips, the chapter title animation; setCinemaTitleAnime fills the
 * script id, both titles and the "ANI" type before use.
 */
namespace App.Model.StoryCinema.Event {
	using App.Controller.StoryCinema;

	/**
	 * タイトルアニメ
	 */
	public class CinemaTitleAnime : CinemaSequence {

		public enum CINEMA_STYLE {
				OPEN_WITH_CHAPTER_TITLE				= 1,
				OPEN_WITH_CHAPTER_AND_STORY_TITLE	= 2,
				CLOSE_WITH_CHAPTER_TITLE			= 3,
				OPEN_WITH_NOANIMATION				= 4
			}

		public int cinema_style;
		public string chapter_title;
		public string story_title;

		public bool isInitialized = false;

		public CinemaTitleAnime():base() {
		}

		public void setCinemaTitleAnime( int script_id, string c_title, string s_title) {
			this.script_id = script_id;
			this.chapter_title = c_title;
			this.story_title = s_title;
			this.type = "ANI";
		}
		
		public override bool run( DrawAreaController controller ) {
			base.run();
			// Styles 1 and 3 show only the chapter title, so the story title is cleared on the
			// instance itself and stays empty for any later run.
			if ( this.cinema_style == (int)CINEMA_STYLE.OPEN_WITH_CHAPTER_TITLE ) {
				this.story_title = string.Empty;
			} else if( this.cinema_style == (int)CINEMA_STYLE.CLOSE_WITH_CHAPTER_TITLE ) {
				this.story_title = string.Empty;
			}
			// Style 4 skips the movie; every other style value plays it with the titles as they
			// now stand.
			if (this.cinema_style == (int)CINEMA_STYLE.OPEN_WITH_NOANIMATION)
			{
				controller.SkipTitleMovie();
			}
			else
			{
				controller.PlayTitleMovie(this.chapter_title, this.story_title);
			}

			return true;
		}

	}
}
