// Stand-in for Unity Test Tools' IntegrationTest: a test object reports its result, which goes to the log.
using UnityEngine;

public static class IntegrationTest
{
	public static void Pass(GameObject test)
	{
		Debug.Log("IntegrationTest passed: " + test.name);
	}

	public static void Fail(GameObject test)
	{
		Debug.LogError("IntegrationTest failed: " + test.name);
	}
}
