/*
 * Unity component with no members; it adds no behaviour of its own.
 */
using UnityEngine;
using static NetworkConnector;

public class CollectPopsicle : MonoBehaviour 
{
}
