/*
 * Declares an empty pet upgrade component with no fields or behaviour.
 */
using UnityEngine;


using AlsaVik;
using static AlsaVik.xUnityNetworkClient;
using DataBase;

public class nui_PetUpgrade : MonoBehaviour {
}
