/*
 * A debug dialog that reads chapter, story, movie type, cinema type and time scale from text
 * fields and plays the chosen cinema. Numeric codes typed into the fields are mapped to names.
 * watchMovie checks the story/movie pairing with checkNG before starting playback. _WatchMovie
 * hides the 3D restaurant root and the default camera, plays story cinemas through a reused
 * QuestDetailController instance and other types through a CinemaDialogController spawned under
 * "CinemaPlace", then shows the hidden objects again. Other buttons toggle debug panels, open the
 * debug scene, and ask the server to mark all movies unwatched.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using App.Controller;
using App.Model;
using App.Service;
using App.Util;
using App.View.Common;

namespace App.Controller.StoryCinema
{
    public class StoryCinemaTest : DialogController
    {
		/// <summary>
		/// Codes typed into the text fields; the matching names are what go into the request.
		/// </summary>
		public const string MOVIE_TYPE_STORY_OP = "1";
		public const string MOVIE_TYPE_STORY_ED = "2";
		public const string MOVIE_TYPE_STORY_OP_STR = "STORY_OP";
		public const string MOVIE_TYPE_STORY_ED_STR = "STORY_ED";
		
		public const string CINEMA_TYPE_STORY = "1";
		public const string CINEMA_TYPE_RECOMMEND = "2";
		public const string CINEMA_TYPE_RECIPE = "3";
		public const string CINEMA_TYPE_STORY_STR = "story";
		public const string CINEMA_TYPE_RECOMMEND_STR = "recommend";
		public const string CINEMA_TYPE_RECIPE_STR = "recipe";
		
		public TextView TimeScaleText;
		public TextView ChapterIdText;
		public TextView CinemaTypeText;
		public TextView MovieTypeText;
		public TextView StoryIdText;
		public TextView MovieTypeStrText;
		public TextView CinemaTypeStrText;

        public GameObject debug_object;
        public GameObject debug_panel;
        public GameObject questDialogPrefab;

        public GameObject root_3d_my_restaurant;
        public GameObject default_camera;

        public GameObject StoryCinema;

		/// <summary>
		/// Drawn in red by OnGUI. _WatchMovie clears it, and checkNG sets it when a pairing is
		/// rejected.
		/// </summary>
		private string alert_msg = string.Empty;
		private float time_scale = 1.0f;
		/// <summary>
		/// An unknown code leaves these fields unchanged. Example: movie type "3" keeps whatever
		/// movie_type held before.
		/// </summary>
		private string cinema_type = CINEMA_TYPE_STORY_STR;
        private string chapter_id = "1";
        private string story_id = "1";
        private string movie_type = MOVIE_TYPE_STORY_OP_STR;
        /// <summary>
        /// Created from questDialogPrefab on the first story playback and reactivated on later
        /// ones.
        /// </summary>
        private GameObject dialog_instance = null;

        /// <summary>
        /// Fills the fields with the same defaults the private fields start with.
        /// </summary>
        public override IEnumerator OnLoad(ControllerRequest request)
        {
			ChapterIdText.text = "1";
			TimeScaleText.text = "1";
			StoryIdText.text = "1";
			CinemaTypeText.text = ""+CINEMA_TYPE_STORY;
			CinemaTypeStrText.text = CINEMA_TYPE_STORY_STR;
			MovieTypeText.text = ""+MOVIE_TYPE_STORY_OP;
			MovieTypeStrText.text = MOVIE_TYPE_STORY_OP_STR;
            yield break;
        }

		/// <summary>
		/// Story id and movie type are read before checkNG so the check sees the current entries. A
		/// rejected pair sets the alert and plays nothing.
		/// </summary>
		public void watchMovie() {
			story_id = StoryIdText.text;
			_getMovieType(MovieTypeText.text);
			if(checkNG()) {
				return; //no watchMovie call
			}
			StartCoroutine(_WatchMovie());
		}

		private void _getCinemaType(string _cinema_type) {
			if(_cinema_type == CINEMA_TYPE_STORY) {
				cinema_type = CINEMA_TYPE_STORY_STR;
			}
			else if(_cinema_type == CINEMA_TYPE_RECOMMEND) {
				cinema_type = CINEMA_TYPE_RECOMMEND_STR;
			}
			else if(_cinema_type == CINEMA_TYPE_RECIPE) {
				cinema_type = CINEMA_TYPE_RECIPE_STR;
			}
		}

		private void _getMovieType(string _movie_type) {
			if(_movie_type == MOVIE_TYPE_STORY_OP) {
				movie_type = MOVIE_TYPE_STORY_OP_STR;
			}
			else if(_movie_type == MOVIE_TYPE_STORY_ED) {
				movie_type = MOVIE_TYPE_STORY_ED_STR;
			}
		}
		
		/// <summary>
		/// Text fields are read here for the request; Single.Parse throws on a
		/// non-numeric time scale.
		/// </summary>
		private IEnumerator _WatchMovie() {

			alert_msg = "";
			var req = new ControllerRequest();
			chapter_id = ChapterIdText.text;
			time_scale = Single.Parse(TimeScaleText.text);
			story_id = StoryIdText.text;
			_getCinemaType(CinemaTypeText.text);
			_getMovieType(MovieTypeText.text);
            req.Set("chapter_id", chapter_id);
            req.Set("story_id", story_id);
            req.Set("movie_type", movie_type);
            req.Set("cinema_type", cinema_type);
           
            // Hidden during playback and shown again once either path has finished.
            if(root_3d_my_restaurant != null) {
                root_3d_my_restaurant.SetActive(false);
            }
            if(default_camera != null) {
                default_camera.SetActive(false);
            }

			if(cinema_type == CINEMA_TYPE_STORY_STR) {

                if(dialog_instance == null) {
                    dialog_instance = UnityEngine.GameObject.Instantiate(questDialogPrefab) as GameObject;
                    // Assigning transform.parent keeps world scale, so the local scale is saved
                    // and restored to keep the prefab's own scale.
                    var oldScale = dialog_instance.transform.localScale;
                    dialog_instance.transform.parent = this.transform;
                    dialog_instance.transform.localPosition = new Vector3(0, 0, -40);
                    dialog_instance.transform.localScale = oldScale;
                }
                else
                {
                    dialog_instance.SetActive(true);
                }
                // The dialog's own camera is turned off during playback and back on afterwards.
                GameObject quest_camera = dialog_instance.transform.FindChild("Camera").gameObject;
                quest_camera.SetActive(false);
                QuestDetailController quest_controller = dialog_instance.GetComponent<QuestDetailController>();
                quest_controller.gameObject.SetActive(true);
                quest_controller.SetCinemaTimeScale(time_scale);

                yield return StartCoroutine(quest_controller.PlayCinemaMovie(chapter_id, story_id, movie_type));

                // The quest controller is closed once its movie coroutine returns.
                Global.SceneManager.CloseDialog(quest_controller);

                if(quest_camera != null) {
                    quest_camera.SetActive(true);
                }
			}
			else {
				yield return StartCoroutine(PlayCinemaMovie(cinema_type, chapter_id, story_id, movie_type));
			}

            if(root_3d_my_restaurant != null) {
                root_3d_my_restaurant.SetActive(true);
            }
            if(default_camera != null) {
                default_camera.SetActive(true);
            }
		}
		
		
		/// <summary>
		/// Checks the story id and movie type that watchMovie reads from the text fields just
		/// before calling this.
		/// </summary>
		private bool checkNG() {
			// Story id 0 pairs only with "CHAPTER_OP" and story id 6 only with "CHAPTER_ED",
			// checked in both directions. The first failing rule sets the alert text and returns
			// true.
			if(movie_type == "CHAPTER_OP" && story_id != "0") {
				alert_msg = "if you chose movie_type 'CHAPTER_OP', please chose story_id 0";
				return true;
			}
			else if(movie_type == "CHAPTER_ED" && story_id != "6") {
				alert_msg = "if you chose movie_type 'CHAPTER_ED', please chose story_id 6";
				return true;
			}
            else if (story_id == "0" && movie_type != "CHAPTER_OP")
            {
				alert_msg = "if you chose story_id '0', please chose movie_type 'CHAPTER_OP'";
				return true;
			}
            else if (story_id == "6" && movie_type != "CHAPTER_ED")
            {
					alert_msg = "if you chose story_id '6', please chose movie_type 'CHAPTER_ED'";
					return true;
			}

			return false;
		}

        public void showDebugButtons()
        {
            debug_object.SetActive(true);
        }

        public void hideDebugPlate()
        {
            debug_panel.SetActive(false);
        }

        public void gotoDebugScene()
        {
            Global.SceneManager.LoadScene(
                "DebugTool",
                null
                );
        }

		void OnGUI() {
			// The alert is drawn in red, and the GUI color is then set to cyan.
			GUI.color = Color.red;
			GUI.Label(new Rect(50f, 350f, 200, 100), alert_msg);
			GUI.color = Color.cyan;
		}


        public void makeAllMoviesUnwatched()
        {
            StartCoroutine(MakeAllMoviesUnwatched());
        }

        /// <summary>
        /// The own user is requested first so the uid is current. It is then placed in a debug URL
        /// built on the server API base, and the response is parsed into DebugResponse.
        /// </summary>
        public IEnumerator MakeAllMoviesUnwatched()
        {
            yield return StartCoroutine(Global.UserService.RequestOwnUser());
            string uid = Global.UserService.OwnUser.uid.ToString();

            var url = string.Format(
                "{0}/debug/makeAllMoviesUnwatched?uid={1}",
                ServerConfig.ServerApiUrl,
                uid
            );

            var client = new HttpClient();
            yield return client.Execute(url, null);
            var res = client.GetResult<DebugResponse>();
        }

        class DebugResponse {
            public string message;
            public string error;
        }

        /// <summary>
        /// The request values come from the instance fields set by _WatchMovie, not from the
        /// parameters. int.Parse throws on a non-numeric chapter or story id, and the time scale is
        /// sent as a string.
        /// </summary>
        public IEnumerator PlayCinemaMovie(string cinema_type, string chapter_id, string story_id, string movie_type) {


            CinemaDialogController cinema_controller = null;
            GameObject root = GameObject.Find("CinemaPlace");
            //let's instantiate own dialog controller
            GameObject story_cinema = NGUITools.AddChild(root, this.StoryCinema);
            // If the spawn or its controller is missing, the coroutine ends without loading a
            // dialog.
            if(story_cinema == null) {
                yield break;
            }
            cinema_controller = (CinemaDialogController)story_cinema.GetComponent<DialogController>();
            if(cinema_controller == null) {
                yield break;
            }

            var req = new ControllerRequest();
            req.Set("cinema_type",this.cinema_type);
            req.Set("chapter_id",int.Parse(this.chapter_id));
            req.Set("story_id",int.Parse(this.story_id));
            req.Set("movie_type",this.movie_type);
            req.Set("time_scale", time_scale.ToString());
            
            yield return StartCoroutine(
                Global.SceneManager.LoadDialogModel(
                    cinema_controller,
                    req
                )
            );

            // The spawned cinema object is destroyed after the dialog load finishes, so each
            // playback creates a fresh one.
            Destroy(story_cinema);

        }

    }

}
