// Stand-in for Unity's small enums that the game passes around.
namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

	public enum KeyCode { None = 0, Return = 13, Escape = 27 }
}
