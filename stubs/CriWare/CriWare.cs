// Stand-in for CRIWARE's CriWare: the "CRIWARE" object that the library's components live on.
using UnityEngine;

public static class CriWare
{
	static GameObject manager;

	public static GameObject managerObject
	{
		get {
			if (manager == null) {
				manager = GameObject.Find("CRIWARE");
				if (manager == null) {
					manager = new GameObject("CRIWARE");
				}
			}
			return manager;
		}
	}
}
