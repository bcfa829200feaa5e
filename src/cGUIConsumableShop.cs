/*
 * Empty GuiControl subclass, so all of its behaviour comes from the base class.
 */
using UnityEngine;

public class cGUIConsumableShop : GuiControl {
}
