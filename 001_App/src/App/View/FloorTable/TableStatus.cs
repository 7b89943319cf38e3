using UnityEngine;

namespace App.View.FloorTable {
	/// <summary>
	/// Base for a table's display state; Init hides every child of the table object before the
	/// subclass shows its own child.
	/// </summary>
	public abstract class TableStatus {
		
		/// <summary>
		/// This TableView
		/// </summary>
		protected TableView tableView;
		
		/// <summary>
		/// This Gameobject.
		/// </summary>
		protected GameObject gameObject;
		
		/// <summary>
		/// The selectable gameobject.
		/// </summary>
		protected GameObject statusObject;
		
		/// <summary>
		/// The model.
		/// </summary>
		protected App.Model.Floor.EmptyTable table;
		
		/// <summary>
		/// The controller.
		/// </summary>
		protected App.Controller.ControllerBase controller = null;
		
		
		protected TableStatus () {
			
		}
		
		public void Init (TableView tableView,  App.Model.Floor.EmptyTable table, App.Controller.ControllerBase controller) {
			this.tableView		= tableView;
			this.gameObject 	= tableView.gameObject;
			this.table			= table;
			this.controller		= controller;
			
			// All child objects are hidden first so only the child chosen by InitStatus stays
			// visible.
			for (int childIndex = 0; childIndex < gameObject.transform.childCount; childIndex++) {
				gameObject.transform.GetChild(childIndex).gameObject.SetActive(false);
			}
			InitStatus();
			
		}
		
		/// <summary>
		/// Init this instance.
		/// </summary>
		protected virtual void InitStatus(){}
		
		/// <summary>
		/// Click this instance.
		/// </summary>
		public virtual void Click(){}
		
		/// <summary>
		/// Draw this instance.
		/// </summary>
		public virtual void Draw(){}
		
		/// <summary>
		/// Update this instance.
		/// </summary>
		/// <returns>if result is <c>true</c> for redraw, otherwise <c>false</c> to ignore redraw.</returns>
		public virtual bool Update( ) { 
			return false;
		}
		
		/// <summary>
		/// Finds a public method by name via reflection and invokes it on the controller; obj must
		/// match that method's parameters.
		/// </summary>
		protected void CallControllerMethod (string method, object[] obj = null) {
			System.Reflection.MethodInfo info = controller.GetType().GetMethod( method );
			info.Invoke( controller, obj );
		}
	}
}
