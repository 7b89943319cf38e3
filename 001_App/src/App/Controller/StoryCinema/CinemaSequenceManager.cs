/*
 * Steps through a list of cinema story events by index and reports what type the current, next and
 * previous events have. It also runs the current event against a draw area. The caller moves the
 * index with Next, Head, Last, End and PreEnd, then uses checks such as IsNextEnd or IsCurrentText
 * to decide what to do next. Type strings such as "END" and "TRAN_END" mark places in the list.
 * The index starts at 0 and is used directly, so callers must keep it within the list.
 */
namespace App.Controller.StoryCinema {
	using System.Collections;
	using System.Collections.Generic;
	using App.Model.StoryCinema.Event;
	using UnityEngine;

	public class CinemaSequenceManager {

		public List<CinemaStory> sequenceList;
		int count = 0;
		/// <summary>
		/// Index of the current event; it starts at 0.
		/// </summary>
		int current;
		public DrawAreaController draw_area_controller;
		public CinemaSequenceManager (List<CinemaStory> sequenceList, DrawAreaController draw_area_controller) {
			this.sequenceList = sequenceList;
			this.draw_area_controller = draw_area_controller;
		}

		public void AddLast (CinemaStory story) {
			sequenceList.Add(story);
		}

		public string GetCurrentSequenceType () {
			CinemaStory story = GetCurrentSequence();
			return story.type;
		}
		/// <summary>
		/// Needs current to be at least 1; at 0 the list is read at index -1.
		/// </summary>
		public string GetBeforeSequenceType () {
			CinemaStory story = GetBeforeSequence();
			return story.type;
		}
		/// <summary>
		/// Calls the event's run method and then yields true once, so a caller waiting on this
		/// coroutine resumes one step after the call.
		/// </summary>
		public IEnumerator Run () {
			CinemaStory story = GetCurrentSequence();
			story.run(draw_area_controller);
			yield return true;
		}
		public IEnumerator RunAutoMode () {
			CinemaStory story = GetCurrentSequence();
			story.runAutoMode (draw_area_controller);
			yield return true;
		}
		public CinemaStory Get (int id) {
			return sequenceList[id];
		}
		public CinemaStory GetLast () {
			return Get(sequenceList.Count-1);
		}
		public CinemaStory GetCurrentSequence () {
			return sequenceList[current];
		}
		public CinemaStory GetBeforeSequence () {
			return sequenceList[current-1];
		}
		public int GetCurrentSequenceID () {
			return current;
		}

		/// <summary>
		/// Returns the index as it was before the increment. For example, current 2 with more
		/// events returns 2 and leaves current at 3. Returns -1 when there is no next event.
		/// </summary>
		public int NextIndex () {
			if (!IsNextFin()) {
				return current++;
			} else {
				return -1;
			}
		}
		/// <summary>
		/// Advances and returns the new event; at the last event it returns null and leaves current
		/// unchanged.
		/// </summary>
		public CinemaStory Next () {
			if (!IsNextFin()) {
				current ++;
				return sequenceList[current];
			} else {
				return null;
			}
		}
		public void Head () {
			current = 0;
		}

		public void Last () {
			int last = sequenceList.Count-1;
			current = last;
		}
		/// <summary>
		/// Scans from the last index down to 1 for an "END" event, so index 0 is never checked. If
		/// none is found, current stays at the last index.
		/// </summary>
		public void End () {
			Last();
			for (int i = current; i > 0; i --) {
				if (sequenceList[i].type == "END"){
					current = i;
					return;
				}
			}
		}
		/// <summary>
		/// Puts current one before the END event that End finds, or one before the last event if
		/// there is none; with a single event this gives -1.
		/// </summary>
		public void PreEnd () {
			End();
			-- current;
		}
		/// <summary>
		/// True when current is the last index or beyond. For example, Count 5 with current 4 gives
		/// next 5, which is true.
		/// </summary>
		public bool IsNextFin () {
			int next = current+1;
			if (sequenceList.Count <= next) {
				return true;
			} else if (sequenceList.Count-1 < next) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Also true when there is no next event, so the end of the list counts as END.
		/// </summary>
		public bool IsNextEnd () {
			int next = current+1;
			if (sequenceList.Count <= next) {
				return true;
			} else if(sequenceList[next].type == "END") {
				return true;
			}
			return false;
		}

		/// <summary>
		/// As with IsNextEnd, running off the list counts as TRAN_END.
		/// </summary>
		public bool IsNextTranEnd () {
			int next = current+1;
			if (sequenceList.Count <= next) {
				return true;
			} else if(sequenceList[next].type == "TRAN_END") {
				return true;
			}
			return false;
		}

		public bool IsCurrentEnd() {
			int current = this.current;
			if (sequenceList[current].type == "END") {
				return true;
			}
			return false;
		}

		/// <summary>
		/// A null list reads as false instead of throwing; the other IsCurrent checks below do the
		/// same.
		/// </summary>
		public bool IsCurrentTitle () {
			if (sequenceList == null) {
				return false; 
			}
			if (sequenceList[current].type == "T_STR") {
			    return true;
			}
			return false;
		}
		public bool IsCurrentTitleFin () {
			if (sequenceList == null) {
				return false; 
			}
			if (sequenceList[current].type == "T_FIN") {
			    return true;
			}
			return false;
		}
		public bool IsCurrentTitleAnimation () {
			if (sequenceList == null) {
				return false; 
			}
			if (sequenceList[current].type == "ANI") {
			    return true;
			}
			return false;
		}
		public bool IsCurrentSceneChangeStart () {
			if (sequenceList == null) {
				return false; 
			}
			if (sequenceList[current].type == "SCNG_START") {
			    return true;
			}
			return false;
		}
		public bool IsCurrentSceneChangeEnd () {
			if (sequenceList == null) {
				return false; 
			}
			if (sequenceList[current].type == "SCNG_END") {
			    return true;
			}
			return false;
		}

		public bool IsCurrentTranStart () {
			if (sequenceList == null) {
				return false; 
			}
			if (sequenceList[current].type == "TRAN_STR") {
			    return true;
			}
			return false;
		}
		public bool IsCurrentTranEnd () {
			if (sequenceList == null) {
				return false; 
			}
			if (sequenceList[current].type == "TRAN_END") {
			    return true;
			}
			return false;
		}
		public bool IsCurrentText () {
			if (sequenceList == null) {
				return false; 
			}
			if (sequenceList[current].type == "TEXT") {
			    return true;
			}
			return false;
		}
	}
}
