/*
 * Number subclass with only an empty constructor.
 */
using UnityEngine;

public class cDamageNumber : cNumber
{

    public cDamageNumber()
    { 
    }


}
