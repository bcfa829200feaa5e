/*
 * Builds one board plate: Awake reads its index from the object name, a create call spawns the
 * plate prefab and material for the type stored at that index in dice_root.plate_idx_temp, and the
 * CreateObject and Create_Chest coroutines wait for the "Element" animator to finish before adding
 * the top object, grade tag or treasure box. DoEnd later signals the top object's animator to end.
 */
using UnityEngine;
using System.Collections;

public class cDice_plate : MonoBehaviour {

	public bool isCorner = false;
	public bool isInvert = false;
	public string m_name;
	[HideInInspector] 
	public int m_index = 0;

	GameObject dice_plate;
	Transform InItem;
	public Transform center;

	public GameObject m_treasureBox;
	public GameObject m_TopObj;
	public Material m_material;
	public Animator gradeAni;

	void Awake () {
		string n = name.Replace ("Position_", string.Empty);
		// Expects names like "Position_12", giving index 12; any other remainder makes int.Parse
		// throw.
		m_index = int.Parse (n);
	}

	public void CreatePlate () {
		StartCoroutine (CreatePlate_post ());

	}

	/// <summary>
	/// Skips all waiting, so dice_root.plate_idx_temp must already be filled.
	/// </summary>
	public void CreatePlate_Immediate () {
		CreatePlate_play (true);
	}

	/// <summary>
	/// Waits for dice_root and its index list, then staggers by index, so plate 12 starts after 0.6
	/// seconds.
	/// </summary>
	IEnumerator CreatePlate_post () {
		while (dice_root.sThis == null)
			yield return null;

		while (dice_root.plate_idx_temp.Count == 0)
			yield return null;

		yield return new WaitForSeconds (m_index * 0.05f);
		CreatePlate_play (false);
	}

	public void CreatePlate_Delay (float sec) {
		StartCoroutine (CreatePlate_Delay_post (sec));
	}

	IEnumerator CreatePlate_Delay_post (float sec) {
		while (dice_root.sThis == null)
			yield return null;

		while (dice_root.plate_idx_temp.Count == 0)
			yield return null;

		yield return new WaitForSeconds (sec);
		CreatePlate_play (false);
	}

	void CreatePlate_play (bool immediate) {
		dice_root.PlateType type = dice_root.GetTypeNum (dice_root.plate_idx_temp[m_index]);

		// Corner and normal plates use separate prefabs and material arrays; if no material name
		// matches the type, the prefab's own material stays and m_material is left as it was.
		if (isCorner) {
			dice_plate = Instantiate (cEffectBox.sThis.m_dice_corner, transform.position, transform.rotation) as GameObject;
			InItem = Telrolin.FindTransform (dice_plate.transform, "InItem");
			int i = findMat_corner (type);
			if (i != -1) {
				InItem.renderer.material = cEffectBox.sThis.m_dice_corner_mat [i];
				m_material = InItem.renderer.material;
			}
		} else {
			dice_plate = Instantiate (cEffectBox.sThis.m_dice_plate, transform.position, transform.rotation) as GameObject;
			InItem = Telrolin.FindTransform (dice_plate.transform, "InItem");
			int i = findMat (type);
			if (i != -1) {
				InItem.renderer.material = cEffectBox.sThis.m_dice_plate_mat [i];
				m_material = InItem.renderer.material;
			}
		}



		dice_plate.transform.parent = transform;
		center = Telrolin.FindTransform (transform, "Center");
		
		m_name = GetName ().ToString ();
		
		if (m_index == 0) {
		} else if (m_index == dice_root.plate_count - 1) {
			dice_root.isCreating_plate = false;
			Telrolin.LOOG ("Creating_plate 생성종료");
		}

		StartCoroutine (CreateObject (type, immediate));
	}

	IEnumerator CreateObject (dice_root.PlateType type, bool immediate) {
		// Runs alongside this coroutine and waits on the same animator.
		StartCoroutine (Create_Chest (type));

		if (isInvert) {
			Transform tr = Telrolin.FindTransform (transform, "InItem");
			tr.Rotate (0, 0, 180);
		}

		Animator anie = Telrolin.Find_Animator (transform, "Element");
		if (immediate) {
			// Starts the idle state at its end instead of waiting for it to play.
			anie.Play("PlateSub_Idle", 0, 1.0f);
			yield return null;
		} else {
			float dt = 0.0f;
			// Waits up to about 3 seconds to reach PlateSub_Idle, then with no time limit until
			// the current state's normalized time reaches 1.
			while (anie) {
				if( anie.GetCurrentAnimatorStateInfo (0).IsName ("PlateSub_Idle")) {
					break;
				} else {
					if( dt > 3.0f ) break;
					dt += Time.deltaTime;
					yield return null;
				}
			}
			
			while ( anie ) {
				if (anie.GetCurrentAnimatorStateInfo (0).normalizedTime >= 1.0f) {
					break;
				} else {
					yield return null;
				}
			}

			// Stops here if the animator was destroyed while waiting.
			if( anie == null )
				yield break;
		}

		if (findTopObject(type) != null) {
			m_TopObj = Instantiate (findTopObject(type), Vector3.zero, Quaternion.identity) as GameObject;
		}

		if (m_TopObj) {
			m_TopObj.transform.parent = center;
			m_TopObj.transform.localPosition = new Vector3 (0,0,0);
			m_TopObj.transform.localRotation = Quaternion.identity;

			// The start plate keeps its top object, but hidden.
			if (type == dice_root.PlateType._Start)
				m_TopObj.SetActive(false);
		}

		// The three battle types get the same grade tag, differing only in the "Level" value 1, 2
		// or 3.
		if (type == dice_root.PlateType._Battle1) {
			GameObject grade = Instantiate (cEffectBox.sThis.m_dice_gradeTag, Vector3.zero, Quaternion.identity) as GameObject;
			grade.transform.parent = center;
			grade.transform.localPosition = Vector3.zero;
			grade.transform.localRotation = Quaternion.identity;
			gradeAni = Telrolin.Find_Animator (grade.transform, "AniRoot");
			gradeAni.SetInteger ("Level", 1);
		} else if (type == dice_root.PlateType._Battle2) {
			GameObject grade = Instantiate (cEffectBox.sThis.m_dice_gradeTag, Vector3.zero, Quaternion.identity) as GameObject;
			grade.transform.parent = center;
			grade.transform.localPosition = Vector3.zero;
			grade.transform.localRotation = Quaternion.identity;
			gradeAni = Telrolin.Find_Animator (grade.transform, "AniRoot");
			gradeAni.SetInteger ("Level", 2);
		} else if (type == dice_root.PlateType._Battle3) {
			GameObject grade = Instantiate (cEffectBox.sThis.m_dice_gradeTag, Vector3.zero, Quaternion.identity) as GameObject;
			grade.transform.parent = center;
			grade.transform.localPosition = Vector3.zero;
			grade.transform.localRotation = Quaternion.identity;
			gradeAni = Telrolin.Find_Animator (grade.transform, "AniRoot");
			gradeAni.SetInteger ("Level", 3);
		}
	}

		IEnumerator Create_Chest (dice_root.PlateType type)
		{
				Animator ani = Telrolin.Find_Animator (transform, "Element");
			float dt = 0;
				while (ani) {
						if (ani.GetCurrentAnimatorStateInfo (0).IsName ("PlateSub_Idle")) {
								break;
						} else {
						if (dt > 3.0f)
								break;
						dt += Time.deltaTime;
								yield return null;
						}
				}
		
				while (ani) {
						if (ani.GetCurrentAnimatorStateInfo (0).normalizedTime >= 1.0f) {
								break;
						} else {
								yield return null;
						}
				}

				// Nothing is spawned if the animator went away while waiting.
				if (ani) {
						if (type == dice_root.PlateType._Chest) {
								m_treasureBox = Instantiate (cEffectBox.sThis.m_TreasureBox0, Vector3.zero, Quaternion.identity) as GameObject;
						} else if (type == dice_root.PlateType._Chest_2) {
								m_treasureBox = Instantiate (cEffectBox.sThis.m_TreasureBox1, Vector3.zero, Quaternion.identity) as GameObject;
						}

						if (m_treasureBox) {
							m_treasureBox.transform.parent = center;
							// Lowered 0.3 and half size under the center, then turned toward the
							// camera's way0 point with its aura particles hidden.
							m_treasureBox.transform.localPosition = new Vector3 (0, -0.3f, 0);
							m_treasureBox.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
							cMath.LookAt (m_treasureBox.transform, dice_cam.sThis.way0.transform.position);
							Transform aura = Telrolin.FindTransform (m_treasureBox.transform, "Particle System_aura");
							if (aura) {
								aura.GetComponent<ParticleSystem>().renderer.enabled = false;
							}
						}

					// Only turns the top object if CreateObject has already set m_TopObj by this
					// point.
					if (m_TopObj && type == dice_root.PlateType._ShopBlack) {
						cMath.LookAt (m_TopObj.transform, dice_cam.sThis.way0.transform.position);
					}
				}
		}

	/// <summary>
	/// Returns the first prefab whose name contains the type's enum name; since this is a substring
	/// test, array order decides when one name contains another, such as "_Chest" within
	/// "_Chest_2".
	/// </summary>
	GameObject findTopObject (dice_root.PlateType type)
	{
		for (int i = 0; i < cEffectBox.sThis.m_dice_obj.Length; i++) {
			if (cEffectBox.sThis.m_dice_obj [i] == null) {
				continue;
			}
			if (cEffectBox.sThis.m_dice_obj [i].name.IndexOf (type.ToString ()) > -1) {
				return cEffectBox.sThis.m_dice_obj [i];
			}
		}
		return null;
	}
	/// <summary>
	/// Same substring rule as findTopObject, but returns the index into m_dice_plate_mat, or -1
	/// when nothing matches.
	/// </summary>
	public static int findMat (dice_root.PlateType type)
	{
		for (int i = 0; i < cEffectBox.sThis.m_dice_plate_mat.Length; i++) {
			if (cEffectBox.sThis.m_dice_plate_mat [i] == null) {
				continue;
			}
			if (cEffectBox.sThis.m_dice_plate_mat [i].name.IndexOf (type.ToString ()) > -1) {
				return i;
			}
		}
		return -1;
	}

	public static int findMat_corner (dice_root.PlateType type)
	{
		for (int i = 0; i < cEffectBox.sThis.m_dice_corner_mat.Length; i++) {
			if (cEffectBox.sThis.m_dice_corner_mat [i] == null) {
				continue;
			}
			if (cEffectBox.sThis.m_dice_corner_mat [i].name.IndexOf (type.ToString ()) > -1) {
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Overload that matches any text against corner material names and returns the material
	/// itself, or null.
	/// </summary>
	public static Material findMat_corner (string name)
	{
		for (int i = 0; i < cEffectBox.sThis.m_dice_corner_mat.Length; i++) {
			if (cEffectBox.sThis.m_dice_corner_mat [i] == null) {
				continue;
			}
			if (cEffectBox.sThis.m_dice_corner_mat [i].name.IndexOf (name) > -1) {
				return cEffectBox.sThis.m_dice_corner_mat [i];
			}
		}
		return null;
	}

	/// <summary>
	/// Recomputes the type from the shared index list rather than reading m_name.
	/// </summary>
	public dice_root.PlateType GetName () {
		return dice_root.GetTypeNum (dice_root.plate_idx_temp[m_index]);
	}

	public void DoEnd () {
		StartCoroutine (DoEnd_post ());
	}

	IEnumerator DoEnd_post () {

		// Waits up to 3 seconds for the top object; plates whose type has no top object end
		// without signalling.
		float dt = 0;
		while( m_TopObj == null ) {
			dt += Time.deltaTime;
			if( dt > 3.0f ) break;
			yield return null;
		}

		if (m_TopObj == null)
			yield break;

		Animator ani = m_TopObj.GetComponentInChildren<Animator> ();
		if (ani) {
			ani.SetInteger ("End", 1);
		}
	}
}
