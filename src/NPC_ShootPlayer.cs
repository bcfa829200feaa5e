/*
 * Empty MonoBehaviour with no fields or methods, so attaching it adds no behaviour.
 */
using UnityEngine;
using UnityEngine.AI;

public class NPC_ShootPlayer : MonoBehaviour
{
}
