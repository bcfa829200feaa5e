// Stand-in for NGUI's UIDragScrollView: added and enabled/disabled by the game; drags are not simulated.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
}
