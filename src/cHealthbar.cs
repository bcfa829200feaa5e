using UnityEngine;

/// <summary>
/// Health bar that faces the main camera and passes health into the material's _CutoffX.
/// </summary>
public class cHealthbar : MonoBehaviour
{
	public Material m_material;

	// Use this for initialization
	void Start()
	{
		m_material = transform.GetChild(0).renderer.material;
	}
	
	// Update is called once per frame
	void Update()
	{
		if( Camera.main ) {
			// The extra rotation matches the bar mesh's axes to the camera view.
			transform.rotation = Camera.main.transform.rotation * Quaternion.Euler( -90, 0, 180 );
		}
	}

	public void SetHealth( float healVal )
	{
		if( m_material ) {
			m_material.SetFloat( "_CutoffX", healVal );
		}
	}
}
