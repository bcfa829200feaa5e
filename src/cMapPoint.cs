/*
 * An empty MonoBehaviour with no fields or logic of its own.
 */
using UnityEngine;
using AlsaVik;

public class cMapPoint : MonoBehaviour
{
}
