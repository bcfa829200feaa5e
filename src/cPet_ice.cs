/*
 * Drives the ice pet and serves as the base for the dark, elect and light pets, which replace only
 * FixedUpdateAttack and Pet_Attack. The pet follows Player.sThis toward a randomly offset point.
 * On a timer it searches for a creature and enters attack mode, during which FixedUpdate_move
 * steers at m_mon and calls Pet_Attack once. Subclasses share the protected target, start time and
 * slowdown factor, and set AtkedCount to 1 after firing so this class can end the mode.
 */
using System.Collections;
using UnityEngine;
public class cPet_ice : cPet
{
	private float delay0;

	private float delay1;

	public bool isAttackMode;

	public int AtkMode_count;

	public int AtkedCount;

	/// <summary>
	/// This is the creature being attacked; it is set by each variant's FixedUpdateAttack and read
	/// by its Pet_Attack.
	/// </summary>
	protected cActor m_mon;

	protected float AttackMode_Startime;

	/// <summary>
	/// Starts at 1 and drops 0.04 per attack step, so the pet's forward speed reaches 0 after 25
	/// steps.
	/// </summary>
	protected float slowly = 1f;

	private void Awake()
	{
		m_targetActor = Player.sThis;
		charType = CharType.PET;
		StartCoroutine(initTargetPoint());
	}

	private IEnumerator initTargetPoint()
	{
		float dt = 0f;
		float sec = 0.5f;
		while (true)
		{
			if (dt > 3f && m_targetActor)
			{
				// A new offset inside a unit circle is chosen at most every 3 s, and only when
				// isForward returns false.
				if (!cMath.isForward(transform, m_targetActor.transform.position))
				{
					Vector2 rand = cMath.RandomCircle(1f);
					offsetPoint = new Vector3(rand.x, 0f, rand.y);
					dt = 0f;
				}
			}
			dt += sec;
			yield return new WaitForSeconds(sec);
		}
	}

	private void SetTargetActor()
	{
		m_targetActor = Player.sThis;
	}

	private void FixedUpdate()
	{
		// While no parent is set, this looks up MonsterBox on every step.
		if (transform.parent == null)
		{
			GameObject monsterBox = GameObject.Find("MonsterBox");
			if (monsterBox)
			{
				transform.parent = monsterBox.transform;
			}
		}
		if (m_targetActor == null)
		{
			SetTargetActor();
			return;
		}
		targetPoint = m_targetActor.transform.position + offsetPoint;
		if (debug_obj)
		{
			Telrolin.CubeLine_mod(debug_obj, transform.position, m_targetActor.transform.position);
		}
		// Map id -1 uses lobby behaviour, so no attack search runs there.
		if (DarkLord.sThis.m_mapid == -1)
		{
			FixedUpdate_Lobby();
			return;
		}
		FixedUpdate_move();
		FixedUpdateAttack();
	}

	private void FixedUpdate_move()
	{
		float dist = Vector3.Distance(m_targetActor.transform.position, transform.position);
		if (isAttackMode)
		{
			slowly -= 0.04f;
			slowly = Mathf.Clamp(slowly, 0f, 1f);
			transform.Translate(Vector3.forward * m_speed * slowly);
		}
		else
		{
			// SmoothStep gives 70% of m_speed near the player and full speed once dist × 0.3
			// reaches 1, at about 3.3 units.
			float speed = Mathf.SmoothStep(m_speed * 0.7f, m_speed, dist * 0.3f);
			transform.Translate(Vector3.forward * speed);
		}
		if (isAttackMode)
		{
			if (m_mon)
			{
				Vector3 forward = transform.forward;
				Vector3 toMon = (m_mon.transform.position - transform.position).normalized;
				rotaion = Vector3.Cross(forward, toMon).y * 30f;
				transform.Rotate(0f, rotaion, 0f);
				Vector3 position = transform.position;
				position.y = 0f;
				float monDist = Vector3.Distance(position, m_mon.transform.position);
				// Attack mode ends on reaching the creature, on its death, after 30 steps past the
				// shot, or after 200 steps overall.
				if (monDist < 0.1f)
				{
					isAttackMode = false;
				}
				else if (m_mon.isDeath())
				{
					isAttackMode = false;
				}
				else if (AtkedCount == 0 && Time.time - AttackMode_Startime > 0.5f && cMath.Angle(position, transform.forward, m_mon.transform.position) < 20f)
				{
					Pet_Attack();
				}
			}
			if (AtkedCount >= 1)
			{
				AtkedCount++;
			}
			if (AtkedCount > 30)
			{
				isAttackMode = false;
			}
			AtkMode_count++;
			if (AtkMode_count > 200)
			{
				isAttackMode = false;
			}
			return;
		}
		Vector3 facing = transform.forward;
		Vector3 toPoint = (targetPoint - transform.position).normalized;
		rotaion = Vector3.Cross(facing, toPoint).y * 30f;
		// Turning is capped at ±0.5° close to the target point; far away, a near-zero turn becomes
		// ±0.01° so the pet keeps correcting.
		if (dist < m_rot_min)
		{
			rotaion = Mathf.Clamp(rotaion, -0.5f, 0.5f);
		}
		else if (dist > m_rot_max)
		{
			if (rotaion < 0f && rotaion > -0.01f)
			{
				rotaion = -0.01f;
			}
			if (rotaion >= 0f && rotaion < 0.01f)
			{
				rotaion = 0.01f;
			}
		}
		rotaion = Mathf.Clamp(rotaion, 0f - m_rot, m_rot);
		transform.Rotate(0f, rotaion, 0f);
	}

	public override void FixedUpdateAttack()
	{
		// The search uses 0.5 to 3 units; subclasses override this method with their own timer and
		// range.
		if (!isAttackMode && Telrolin.delay2(ref delay1, m_atk_frequency))
		{
			m_mon = Telrolin.FindFarCreatureDistanceMinMax(transform.position, 0.5f, 3f);
			if (m_mon)
			{
				isAttackMode = true;
				slowly = 1f;
				AttackMode_Startime = Time.time;
				AtkMode_count = 0;
				AtkedCount = 0;
			}
		}
	}

	public override void Pet_Attack()
	{
		GameObject ball = UnityEngine.Object.Instantiate(cEffectBox.sThis.m_pet_iceball, transform.position, transform.rotation) as GameObject;
		if (ball)
		{
			cProjectile_pet_iceball iceball = ball.GetComponent<cProjectile_pet_iceball>();
			// A random offset within m_atk_accuracy, on the ground plane, scatters the aim point.
			Vector2 scatter = cMath.RandomCircle(m_atk_accuracy);
			iceball.Set(transform.position, m_mon.transform.position + new Vector3(scatter.x, 0f, scatter.y), this);
			AtkedCount = 1;
		}
	}
}
