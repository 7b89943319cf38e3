/*
 * Base for story cinema sequence steps, whose virtual run, runAutoMode, Stop and Interrupt methods
 * subclasses override. The base versions do nothing beyond setting tran_mode and returning true.
 */
using UnityEngine;

namespace App.Model.StoryCinema
{
	public class CinemaSequence : ModelBase
	{
		public enum TRAN_MODE {
			ON = 1,
			OFF
		}
		
		public enum CAMERA_MODE {
			ZOOM_OUT = 1,
			ZOOM_IN
		}
		
		public enum ANIME_MODE {
			ON = 1,
			OFF
		}
		
		public string type;
		public int script_id;
		/// <summary>
		/// The enum members start at 1, so the default value 0 would name no member; OFF is set
		/// explicitly for that reason.
		/// </summary>
		public TRAN_MODE tran_mode = TRAN_MODE.OFF;

		public virtual bool run() {
			return true;
		}
		
		/// <summary>
		/// A manual run sets tran_mode to OFF, while runAutoMode below sets it to ON, and both
		/// report true.
		/// </summary>
		public virtual bool run(App.Controller.StoryCinema.DrawAreaController controller) {
			tran_mode = TRAN_MODE.OFF;
			return true;
		}
		
		public virtual bool runAutoMode(App.Controller.StoryCinema.DrawAreaController controller) {
			tran_mode = TRAN_MODE.ON;
			return true;
		}
		
		public virtual void Stop() {
			
		}
		
		public virtual void Interrupt(App.Controller.StoryCinema.DrawAreaController controller) {
		}
	}
}
