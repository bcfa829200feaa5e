/*
 * GUI control subclass with only an empty constructor.
 */
using UnityEngine;

public class cCritical : GuiControl
{

    public cCritical()
    { 
    }


}
