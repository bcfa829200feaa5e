/*
 * Subclass of GuiControl that adds no members of its own.
 */
using UnityEngine;

public class cNumber : GuiControl {
}
