// Stand-in for NGUI's UIAtlas: the game only names the type.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
