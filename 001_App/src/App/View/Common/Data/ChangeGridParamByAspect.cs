using UnityEngine;

namespace App.View.Common.Data
{
	/// <summary>
	/// Keeps the grid's position as laid out for the screen, which pages slide away from and snap
	/// back to.
	/// </summary>
	public class ChangeGridParamByAspect : MonoBehaviour
	{
		private Vector3? defaultPosition;

		public Vector3 DefaultPosition
		{
			get
			{
				if (defaultPosition == null) defaultPosition = transform.localPosition;
				return defaultPosition.Value;
			}
		}

		private void Awake()
		{
			defaultPosition = transform.localPosition;
		}
	}
}
