/*
 * Declares an empty lobby training component with no fields or behaviour.
 */
using UnityEngine;
using AlsaVik;

public class nui_LobbyTraining : MonoBehaviour
{

}
