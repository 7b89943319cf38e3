/*
 * Switches a configured list of scene objects on or off from two flags per entry: Play applies
 * each entry's forward flag and PlayReverse its reverse flag.
 */
using System.Collections.Generic;
using UnityEngine;

namespace App.View.Tutorial
{
	public class ActiveObjectsMock : MockAnimation
	{
		[SerializeField]
		private List<ActiveObject>	objects;

		/// <summary>
		/// Finishes in the frame it starts, because nothing is yielded; a null list does nothing.
		/// </summary>
		public override System.Collections.IEnumerator	Play()
		{
			if (objects == null)
			{
				yield break;
			}
			foreach (ActiveObject obj in objects)
			{
				if (obj.forward)
				{
					obj.go.SetActive(true);
				}
				else
				{
					obj.go.SetActive(false);
				}
			}
		}

		public override System.Collections.IEnumerator	PlayReverse()
		{
			if (objects == null)
			{
				yield break;
			}
			foreach (ActiveObject obj in objects)
			{
				if (obj.reverse)
				{
					obj.go.SetActive(true);
				}
				else
				{
					obj.go.SetActive(false);
				}
			}
		}

		[System.Serializable]
		protected class ActiveObject
		{
			public GameObject	go;
			public bool			forward;
			public bool			reverse;
		}
	}
}
