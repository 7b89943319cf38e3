using UnityEngine;

/// <summary>
/// The saved preferences, cleared together from the debug menu.
/// </summary>
public static class SecuredPlayerPrefs
{
	public static void DeleteAll()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
	}
}
