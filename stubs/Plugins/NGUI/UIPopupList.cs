// Stand-in for NGUI's UIPopupList: only named as a field type (TestScenes).
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
}
