// Stand-in for FingerGestures' TBPan: the pan component; holds its sensitivity. No touch input reaches it.
using UnityEngine;

public class TBPan : MonoBehaviour
{
	public float sensitivity = 1f;
}
