// Stand-in for NGUI's UIAtlas: the sprite atlas, only held by reference (UISprite.atlas, cGUI.pet_atlas).
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
