/*
 * Turns a path string into one transition (scene load, dialog, in-app web view, web view dialog or
 * external browser) and runs it. The constructors hand the path to TransitionBase.Factory, which
 * picks a nested subclass by type name and, for scene and dialog paths, builds a ControllerRequest
 * from the later path segments. MultiTransition keeps that single instance and forwards Load and
 * the getters to it. The subclasses override only the members their kind needs; the rest return
 * null or drop the callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using App;
using App.Controller;
using Sy;
using static App.Global;

namespace App {
	public class MultiTransition {
		public enum Type{ Scene, Dialog, WebView, WebViewDialog, Browser };

		/// <summary>
		/// Set once by the constructors; the factory returns null for input it rejects, and the
		/// forwarding methods below do not check for that.
		/// </summary>
		private TransitionBase transition;
		
		public MultiTransition(string path, List<DialogController> dialogs) {
			transition = TransitionBase.Factory(path, dialogs);
		}
		
		public MultiTransition(string type, string path, List<DialogController> dialogs) {
			transition = TransitionBase.Factory(type, path, dialogs, null);
		}

		public MultiTransition(string type, string path, List<DialogController> dialogs, WebViewDialogController webviewDialog) {
			transition = TransitionBase.Factory(type, path, dialogs, webviewDialog);
		}
	
		public MultiTransition(string path, List<DialogController> dialogs, string action) {
			transition = TransitionBase.Factory(path, dialogs, action);
		}


		public void Load() {
			transition.Load();
		}

		public void Load(Action callback) {
			transition.Load(callback);
		}

		public void Load(Action<string> callback) {
			transition.Load(callback);
		}


		public string GetScene() {
			return transition.GetScene();
		}

		public DialogController GetDialog() {
			return transition.GetDialog();
		}

		public ControllerRequest GetRequest() {
			return transition.GetRequest();
		}


		public bool IsScene() {
			return transition.type == Type.Scene;
		}
		
		public bool IsDialog() {
			return transition.type == Type.Dialog;
		}


		public bool IsWebView() {
			return transition.type == Type.WebView;
		}
		
		
		protected abstract class TransitionBase {
			public Type type { get; protected set; }
			
			/// <summary>
			/// Only the switch uses the type argument; the Scene-or-Dialog choice comes from the
			/// first path segment. A path such as "Scene/Gacha/GachaId/12" has 4 segments (even, so
			/// accepted), and segments 2 and 3 go into the request. Because the count is also
			/// divisible by 4 and segment 1 is "Gacha", GachaId is set to "12" and a timer and
			/// analytics route are registered before the Scene is built. A path such as
			/// "Dialog/Shop" gives an empty segment range and a Dialog named "Shop".
			/// </summary>
			public static TransitionBase Factory(string type, string path, List<DialogController> dialogs, WebViewDialogController webviewDialog=null, string action = "") {
				// Labels are compared with the helper's result exactly, so a type string reaches a
				// branch only if that result equals one of them.
				switch (global::Util.StringHelper.UpperToFirst(type)) {
				case "Scene":
				case "Dialog":
					var element = new List<string>(path.Split('/'));
					if (element.Count % 2 != 0) { return null; }
					var request = ControllerRequest.Create(element.GetRange(2, element.Count-2).ToArray());
                    request.Set("Action", action);
					if (element [0] == Type.Scene.ToString ()) {
				            if (element.Count % 4 == 0) {
				                if (element [1] == "Gacha") {
				                    Action commonTimer = delegate () {
				                        SyAnalyticsManager.RemoveCoinRouteType(Util.CommonEnum.TimerType.CoinRouteGachaBanner);
				                        Global.TimerManager.DeleteCommonTimerList(Util.CommonEnum.TimerType.CoinRouteGachaBanner);
				                    };
				                    Global.TimerManager.SetCommonTimerList(Util.CommonEnum.TimerType.CoinRouteGachaBanner, 1800, commonTimer, false);
				                    SyAnalyticsManager.SetCoinRouteType (Util.CommonEnum.TimerType.CoinRouteGachaBanner, "wjj0la");
				                    request.Set ("GachaId", element [3]);
				                }
				            }
				            return new Scene(element [1], request, action);
					} else {
						return new Dialog (element [1], request, dialogs, action);
					}
			            
			
				case "Webview":
					return new WebView(path);
			
				case "Webviewdialog":
					return new WebViewDialog(path, webviewDialog);
				
				case "Browser":
					return new Browser(path);
				}
				
				return null;
			}
			
			/// <summary>
			/// Any path containing an http or https URL (the pattern is not anchored) is sent as a
			/// web view; any other path takes its type from the first segment.
			/// </summary>
			public static TransitionBase Factory(string path, List<DialogController> dialogs, string action = "") {
				string type;
	
				if (System.Text.RegularExpressions.Regex.IsMatch(path, "http(s)?://([\\w-]+\\.)+[\\w-]+(/[\\w- ./?%&=]*)?")) {
					type = Type.WebView.ToString();
					
				}else {
					var element = new List<string>(path.Split('/'));
					if(element.Count == 0) { return null; }
					type = element[0];
				}

				return Factory(type, path, dialogs, null, action);
					
	
			}


			public abstract void Load();


			/// <summary>
			/// Default for Scene, Dialog and Browser: the callback is never invoked.
			/// </summary>
			public virtual void Load(Action callback) {
				Load();
			}

			/// <summary>
			/// Default for every subclass except WebView: the callback is never invoked.
			/// </summary>
			public virtual void Load(Action<string> callback) {
				Load();
			}


			public virtual string GetScene() { return null; }

			public virtual string GetUrl() { return null; }

			public virtual DialogController GetDialog() { return null; }

			public virtual ControllerRequest GetRequest() { return null; }
		}
		
		
		protected abstract class Http: TransitionBase {
			protected string url;


			public Http(string url) {
				this.url = url;
			}


			public override string GetUrl() {
				return url;
			}
		}
		
		
		protected class Scene: TransitionBase {
			string scene;
			ControllerRequest request;
			string action;
				

			public Scene(string scene, ControllerRequest request, string action = "") {
				type = Type.Scene;

				this.scene   = scene;
				this.request = request;
				this.action = action;
			}
			
			
			/// <summary>
			/// The reload flag is raised only when NoReload is missing or empty, and is always
			/// cleared after the load, so it stays enabled only for this one call.
			/// </summary>
			public sealed override void Load() {
				var noReload = request.Get<string>("NoReload");
				var isNoReload = !string.IsNullOrEmpty(noReload);
				if(!isNoReload) {
					SceneManager.IsReloadSceneEnable = true;
				}
				SceneManager.LoadScene(scene, request);
				SceneManager.IsReloadSceneEnable = false;
			}
			
			
			public sealed override string GetScene() {
				return scene;
			}
			
			
			public sealed override ControllerRequest GetRequest() {
				return request;
			}
		}
		
		
		protected class Dialog: TransitionBase {
			DialogController dialog;
			ControllerRequest request;
			
			
			public Dialog(string name, ControllerRequest request, List<DialogController> dialogs, string action = "") {
				type = Type.Dialog;

				// Looks for a controller whose object name is the segment plus "Dialog", e.g.
				// "Shop" finds "ShopDialog"; with no match the field stays null and Load has
				// nothing to instantiate.
				dialog = dialogs.Find(o => o.gameObject.name == name + "Dialog");
				this.request = request;
			}
			
			
			public sealed override void Load() {
				SceneManager.InstantiateDialog (dialog.gameObject, request, null, null);
			}
			
			
			public sealed override DialogController GetDialog() {
				return dialog;
			}
			
			
			public sealed override ControllerRequest GetRequest() {
				return request;
			}
		}
		
		
		protected class WebView: Http {
			
			public WebView(string url): base(url) {
				type = Type.WebView;
			}
			
			
			public sealed override void Load() {
				// Sends an empty callback to the string-callback overload so both entry points
				// share one path.
				Load((str) => {});
			}
			
			public sealed override void Load(Action<string> callback) {
				var openingUrl = url;
				
				if (!System.Text.RegularExpressions.Regex.IsMatch (openingUrl, "^http")) {
					var api = new SyApi(null, null);
					openingUrl = api.GetApiUrl(openingUrl);
				}
			}
		}
		
		
		protected class WebViewDialog: Http {
			WebViewDialogController webviewDialog;
			/// <summary>
			/// Only built inside Load(Action), so GetRequest returns null before the first Load.
			/// </summary>
			ControllerRequest request;
			
			public WebViewDialog(string url, WebViewDialogController dialog): base(url) {
				type = Type.WebViewDialog;
				webviewDialog = dialog;
			}
			
			
			public sealed override void Load() {
				// Passes an empty callback that is not null, so OnWebViewClose is always set when
				// loading through this overload.
				Load(() => {});
			}
			
			public sealed override void Load(Action callback) {
				// Without a controller it only logs a warning and opens nothing.
				if(webviewDialog == null) {
					Debug.LogWarning("webviewDialog missing");
					return;
				}
				request = ControllerRequest.Create("Path", GetUrl());
                // A null callback is left out of the request rather than stored.
                if (callback != null) {
					request.Set("OnWebViewClose", callback);
				}
				SceneManager.InstantiateDialog(webviewDialog.gameObject, request, null, null);
			}
			
			
			public sealed override ControllerRequest GetRequest() {
				return request;
			}
		}
		
		
		protected class Browser: Http {
			public Browser(string url): base(url) {
				type = Type.Browser;
			}
			
			
			public sealed override void Load() {
				// Passes the stored URL to the system as given, with no API URL rewriting.
				Application.OpenURL(url);
			}
		}
	}
}
