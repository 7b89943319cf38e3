// Stand-in for NGUI's UIAnchor: holds what the anchor follows and its offsets; no layout pass runs.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public Camera uiCamera;
	public GameObject container;
	public Vector2 relativeOffset = Vector2.zero;
	public Vector2 pixelOffset = Vector2.zero;
}
