// Stand-in for NGUI's UIDragPanelContents: names the draggable panel that a drag on this object would scroll.
using UnityEngine;

public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;
}
