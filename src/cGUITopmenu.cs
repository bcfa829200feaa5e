/*
 * Declares a GuiControl subclass with no members of its own.
 */
using UnityEngine;

public class cGUITopmenu : GuiControl
{
}
