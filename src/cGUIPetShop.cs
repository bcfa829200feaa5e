/*
 * An empty GuiControl subclass with no behavior of its own.
 */
using UnityEngine;

public class cGUIPetShop : GuiControl {


}
