using UnityEngine;

/// <summary>
/// Holds a PetInfo on a GameObject.
/// </summary>
public class cPetInfo : MonoBehaviour {
	
	public NetworkConnector.PetInfo m_petinfo;
	
}
