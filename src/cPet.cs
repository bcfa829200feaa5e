/*
 * Base pet actor. Outside the lobby it gets a shadow. It is always excluded from targeting and has
 * 1 health. FixedUpdate_Lobby makes it bob at the lobby's pet position, and the attack hooks are
 * empty virtuals for subclasses.
 */
using UnityEngine;
using Mosframe;
using DarkTonic.MasterAudio;

public class cPet : cActor {
	public bool pet________________________;
	public float m_speed = 0.2f;
	public float m_rot = 5.0f;
	public float m_rot_min = 0.1f;
	public float m_rot_max = 1.0f;
 	public float m_atk_frequency = 5.0f;
 	public	float m_atk_accuracy;
	public	PETTYPE m_pet_type;
	public cActor m_master;
	
	//new
	public NetworkConnector.PetInfo m_petInfo;
	protected GameObject debug_obj;
	 
    protected	float rotaion;
    protected	Vector3 targetPoint;
    protected	Vector3 offsetPoint;

    private	float yforLobby = 0.0f;
    ////////////////////////////////////////
    private void Awake() {
		charType = CharType.PET;
		if (cGUILobby.GetThis() == null) {
			CreateShadow(0.5f);		// 그림자
		}
		Exclude = true;
		m_health = m_health_max = 1.0f;
		base.Awake();
    }

	protected	void FixedUpdate_Lobby() {
		if (cGUILobby.GetThis() == null)
			return ;
	
		// The phase advances 3 rad per second with an amplitude of 0.07. That is one bob about
		// every 2.09 s, that is 2π/3.
		yforLobby += Time.fixedDeltaTime * 3.0f;
		float y = Mathf.Sin(yforLobby) * 0.07f;
		transform.position = cGUILobby.GetThis().pet_pos + new Vector3(0, y, 0);
	}
	
	
	public virtual void Pet_Attack() {


	}
	public virtual void FixedUpdateAttack() {

	
	}
	
	/// <summary>
	/// Multiplies the ability's PetAttack by the enchant factor for grade and star. For example, 40
	/// × 1.5 gives 60.
	/// </summary>
	public static float GetPetAttack(NetworkConnector.PetInfo petInfo) {
		
		float enchant = DB.Instance.GetEnchant(petInfo.Grade, petInfo.Star);
		return (float)petInfo.m_PetAbility.PetAttack * enchant;
	}
}
