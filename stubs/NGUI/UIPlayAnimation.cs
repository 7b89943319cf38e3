// Stand-in for NGUI's UIPlayAnimation: the game only reaches its object.
using UnityEngine;

public class UIPlayAnimation : MonoBehaviour
{
}
