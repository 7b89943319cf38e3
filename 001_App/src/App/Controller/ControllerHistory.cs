/*
 * Keeps two navigation stacks: one of scene and panel entries used for back navigation, and a
 * separate one of dialog entries. Each entry implements IHistory, whose Back reopens what it
 * recorded through the global scene manager. Back drops the top entry as the current screen, then
 * pops and reopens the one below it; with fewer than two entries it loads the My scene. The dialog
 * helpers read, pop or search the dialog stack, whose entries are filled only by PushDialogScene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using App.Util;

namespace App.Controller
{
	public class ControllerHistory 
	{
		protected interface IHistory
		{
			void Back();
			ControllerBase GetController();
		}
		
		/// <summary>
		/// Records a whole scene by name; GetController returns null because there is no live
		/// controller to hand back.
		/// </summary>
		protected class SceneHistory : IHistory
		{
			protected string			sceneName;
			protected ControllerRequest request;
			
			public SceneHistory (string sceneName_, ControllerRequest request_)
			{
				sceneName	= sceneName_;
				request		= request_;
			}
			
			public string GetSceneName ()
			{
				return sceneName;
			}
			
			public void Back ()
			{
				Global.SceneManager.LoadScene (sceneName, request);
			}
			
			public ControllerBase GetController ()
			{
				return null;
			}
		}
		
		
		/// <summary>
		/// Records a panel controller; Back falls back to the My scene when the controller or its
		/// object is gone.
		/// </summary>
		protected class InternalSceneHistory : IHistory
		{
			public PanelController	 	controller;
			public ControllerRequest 	request;

			public InternalSceneHistory(PanelController controller_, ControllerRequest request_)
			{
				controller	= controller_;
				request		= request_;
			}

			public void Back ()
			{
				if (controller != null && controller.gameObject != null) {
					Global.SceneManager.LoadPanel (controller, request);
				} else {
					Global.SceneManager.LoadScene ("My");	
				}
			}
			
			public ControllerBase GetController ()
			{
				return null;
			}
		}
		
		protected class DialogSceneHistory : IHistory
		{
			public DialogController 	controller;
			public ControllerRequest 	request;

			public DialogSceneHistory(DialogController controller_, ControllerRequest request_)
			{
				controller	= controller_;
				request		= request_;
			}

			/// <summary>
			/// Does nothing when the dialog controller is gone.
			/// </summary>
			public void Back ()
			{
				if (controller != null && controller.gameObject != null) {
					Global.SceneManager.LoadDialog (controller, request);
				}
			}
			
			public ControllerBase GetController ()
			{
				return controller;
			}
		}		
		
		protected Stack<IHistory>	stack		= new Stack<IHistory>();
		protected Stack<IHistory>	dialogStack	= new Stack<IHistory>();
		
		public void PushScene(string sceneName, ControllerRequest request)
		{
			IHistory scene = new SceneHistory(sceneName, request);
			stack.Push(scene);
		}
		
		public void PushPanelScene(PanelController controller, ControllerRequest request)
		{
			IHistory scene = new InternalSceneHistory(controller, request);
			stack.Push(scene);
		}

		public void PushDialogScene(DialogController controller, ControllerRequest request)
		{
			IHistory scene = new DialogSceneHistory(controller, request);
			dialogStack.Push(scene);
		}

		public void Back()
		{
			// Needs at least two entries. For example, the stack [A, B, C] with C on top drops C,
			// pops B and reopens it, leaving [A] before B loads.
			if(stack.Count > 1) {
				IHistory topScene = stack.Pop();
				topScene = stack.Pop();
				topScene.Back();
			} else {
				Global.SceneManager.LoadScene("My");
			}
		}

		public void Reload()
		{
			// Pops only the top entry and reopens it; with one entry or none, nothing happens.
			if(stack.Count > 1) {
				IHistory topScene = stack.Pop();
				topScene.Back();
			}
		}
		
		public int DialogCount()
		{
			return dialogStack.Count;
		}

		public void BackDialog()
		{
			// With two or more dialogs the top is discarded. The one below is popped and reopened
			// only if its object is inactive; otherwise it stays on the stack untouched.
			if(dialogStack.Count > 1) {
				dialogStack.Pop();
				
				IHistory topDialog = dialogStack.Peek();
				
				ControllerBase target = topDialog.GetController();
				if(target != null && !target.gameObject.activeSelf) {
					dialogStack.Pop();
					topDialog.Back();
				}
			} else {
				// With a single dialog it is removed; with none, nothing happens.
				PopDialogStack();
			}
		}
		
		public void PopDialogStack()
		{
			if(dialogStack.Count != 0) {
				dialogStack.Pop();
			}
		}
		
		public DialogController PeekDialog()
		{
			DialogController topDialog = null;
			
			if(dialogStack.Count > 0) {
				topDialog = dialogStack.Peek().GetController() as DialogController;
			}
			
			return topDialog;
		}
		
		public void ClearDialogStack()
		{
			dialogStack.Clear();
		}

		protected IHistory PopState()
		{
			return stack.Pop();
		}
		
		public DialogController GetDialogNameAtHistory(int index) {
			DialogController dialogScene = null;
			
			
			// index counts from the top, because Stack.ToArray lists the most recent entry first;
			// with three entries, index 0 gives the top controller. The Count > index + 1 check
			// puts the bottom entry out of range.
			if(dialogStack.Count > index + 1) {
				IHistory[] stackArray = dialogStack.ToArray();
				DialogSceneHistory target = (DialogSceneHistory)(stackArray[index]);
				
				dialogScene = target.controller;
			}
			
			return dialogScene;
		}
		
		public bool IsContainDialog(string dialogName)
		{
			bool isContain = false;
			
			
			if(dialogStack.Count > 0) {
				IHistory[] stackArray = dialogStack.ToArray();
				
				foreach(IHistory item in stackArray) {
					DialogSceneHistory dialogHistory = (DialogSceneHistory)item;
					
					// Matches against the full type name, namespace included, for example
					// App.Controller.WebPageRinkDialogController; every entry is scanned even
					// after a match.
					string name = dialogHistory.controller.GetType().ToString();
					
					if(name == dialogName) {
						isContain = true;
					}
				}
				
			}
			
			return isContain;
		}
		
		
		public string GetSceneNameAtHistory(int index) {
			string sceneName = null;
			
			// Uses the same top-first indexing as the dialog lookup; panel entries give null
			// because the as-cast fails.
			if(stack.Count > index + 1) {
				IHistory[] stackArray = stack.ToArray();
				SceneHistory target = stackArray[index] as SceneHistory;
				
				if(target != null) {
					sceneName = target.GetSceneName();
				}
			}
			
			return sceneName;
		}
	}
}
