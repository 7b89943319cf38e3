/*
 * Reports storage capacity as a fixed 1000 through a static method.
 */
using UnityEngine;

public class StorageChecker
{
	public StorageChecker ()
	{
	}

	public static int GetStorageCapacity ()
	{
		// Every call returns this constant; nothing is measured.
		return 1000;
	}
}
