/*
 * Spawns wave monsters into the scene and drives the wave schedule. Awake caches spawn point
 * positions from tagged scene objects and fills a shared map from prefab name to index in
 * spawnerlist. spawing clears cStageWave's kill lists and starts one of three coroutines. Two of
 * them load wave data into cStageWave.sThis and walk its flat entry list wave by wave, holding
 * back while too many monsters are alive and waiting each entry's delay. Each entry goes to a
 * per-type coroutine that instantiates the prefab under cMonsterBox, stamps spawn data on its
 * cCreature, records its textures and plays its entry movement. Other code can set the static
 * isSpawingbreak flag to stop a wave loop, which then sets isSpawingbreakFinish.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Mosframe;

/// <summary>
/// Awake publishes the active instance in the static sThis, and the spawning coroutines run on that
/// instance.
/// </summary>
public class Spawner : MonoBehaviour {

	/// <summary>
	/// Both wave loops wait while cStageWave.sThis.monsterCount is 20 or more before spawning the
	/// next entry.
	/// </summary>
	private const int MaxMonster = 20;

	/// <summary>
	/// Static, so it outlives this component and is filled only while empty. Indexes come from the
	/// spawnerlist of the first instance whose Awake finds it empty. Null slots are skipped but
	/// still use up an index. A repeated prefab name makes Dictionary.Add throw.
	/// </summary>
	public static Dictionary<string, int> monname = new Dictionary<string, int> ();
	public static Spawner sThis;
	public bool ShowPoint;
	/// <summary>
	/// Prefab list. The index of a creature's prefab is stored in mon.spawnlist_idx and also
	/// selects its slot in spawnerTexs.
	/// </summary>
	public List<Transform> spawnerlist;
	
	/// <summary>
	/// Filled in Awake from objects tagged Spawnpoint_way. Each spawn picks a random index here and
	/// uses the same index in targetpoint_way.
	/// </summary>
	public Vector3[] spawnpoint_way;
	/// <summary>
	/// Parallel to spawnpoint_way. Each entry is the position of the first child of the same tagged
	/// object, and it becomes the walk-in target.
	/// </summary>
	public Vector3[] targetpoint_way;
	/// <summary>
	/// Only x and z come from the tagged objects, and y is forced to -2.
	/// </summary>
	public Vector3[] spawnpoint_hang;
	/// <summary>
	/// The height is forced to 0.05. SpawningPos later flattens the spawned creature to y 0 anyway.
	/// </summary>
	public Vector3[] spawnpoint_pos;
	/// <summary>
	/// Kept as Transforms because SpawningJump reads the cSpawnJump path component from the chosen
	/// one.
	/// </summary>
	public Transform[] spawnpoint_jump;
	public Vector3[] spawnpoint_underground;
	
	/// <summary>
	/// Built lazily by InitSpawnerTexture, with one slot per spawnerlist entry. A slot holds the
	/// textures of the first creature spawned from that prefab.
	/// </summary>
	public ArrayList spawnerTexs;
	
	/// <summary>
	/// Set from the first entry spawned while it is still zero. spawning_init does not reset it, so
	/// it keeps the first value across runs on this instance.
	/// </summary>
	public int first_mon_id;
	public int first_mon_level;
	
	/// <summary>
	/// Checked at every wait point of the wave loops. When a loop sees it set, it sets
	/// isSpawingbreakFinish and stops.
	/// </summary>
	public static bool isSpawingbreak = false;
	public static bool isSpawingbreakFinish = false;
	
	public GameObject tut_finger;
	
	/// <summary>
	/// Static guard, so PreActor does its work only once while the program runs, even across
	/// instances.
	/// </summary>
	private static bool isPreActor = false;
	
	/// <summary>
	/// Both kill counters are reset to zero when an infinity run starts.
	/// </summary>
	public int infinity_kill_mon;
	public int infinity_kill_boss;
	
	public static GameObject m_treasureBox;
	
	void Awake()
	{
		// Clearing the cache makes InitSpawnerTexture rebuild it against this instance's
		// spawnerlist.
		spawnerTexs = null;
		sThis = this;
		// Only the first Awake fills the map. Later instances reuse it, even if their spawnerlist
		// differs.
		if (monname.Count==0)
		{
			for (int i=0; i<spawnerlist.Count; i++)
				if (spawnerlist[i]==null) continue; else monname.Add(spawnerlist[i].name, i); 
		}
		// FindGameObjectsWithTag returns only active objects. The order is not fixed, which does
		// not matter because spawns pick an index at random.
		GameObject[] sp1 = GameObject.FindGameObjectsWithTag("Spawnpoint_way");
		spawnpoint_way = new Vector3[sp1.Length];
		targetpoint_way = new Vector3[sp1.Length];
		for (int i=0;i<sp1.Length;i++)
		{
			spawnpoint_way[i] = sp1[i].transform.position;
			// A negative height is only logged. The point is still stored and used.
			if (spawnpoint_way[i].y < 0) Telrolin.LOOG(new object[]{"Error!! SpawningWay"});
			// Each way point object needs at least one child. GetChild(0) fails on an object
			// without children.
			Vector3 tp = sp1[i].transform.GetChild(0).transform.position; 
			targetpoint_way[i] = tp;
		}
		
		GameObject[] sp2 = GameObject.FindGameObjectsWithTag("Spawnpoint_hang");
		spawnpoint_hang = new Vector3[sp2.Length];
		for (int i=0;i<sp2.Length;i++)
		{
			// Example: a tagged object at (3, 1.2, -4) is stored as (3, -2, -4).
			spawnpoint_hang[i] = new Vector3(sp2[i].transform.position.x, -2, sp2[i].transform.position.z);
		}

		GameObject[] sp3 = GameObject.FindGameObjectsWithTag("Spawnpoint_pos");
		spawnpoint_pos = new Vector3[sp3.Length];
		for (int i=0;i<sp3.Length;i++)
		{
			spawnpoint_pos[i] = new Vector3(sp3[i].transform.position.x, 0.05f, sp3[i].transform.position.z);
		}

		GameObject[] sp4 = GameObject.FindGameObjectsWithTag("Spawnpoint_jump");
		spawnpoint_jump = new Transform[sp4.Length];
		for (int i=0;i<sp4.Length;i++)
		{
			// Only the Transform is kept. The jump path is read from its cSpawnJump component at
			// spawn time.
			spawnpoint_jump[i] = sp4[i].transform;
		}

		GameObject[] sp5 = GameObject.FindGameObjectsWithTag("Spawnpoint_underground");
		spawnpoint_underground = new Vector3[sp5.Length];
		for (int i=0;i<sp5.Length;i++)
		{
			spawnpoint_underground[i] = new Vector3(sp5[i].transform.position.x, 0.05f, sp5[i].transform.position.z);
		}
		
	}
	
	/// <summary>
	/// Walk-in spawn. The coroutine waits until way points and cMonsterBox exist, then spawns at a
	/// random way point and walks the creature toward that point's child target before handing it
	/// to the AI.
	/// </summary>
	public IEnumerator SpawningWay(cStageWave.SMON smon)
	{
		while (spawnpoint_way.Length==0) yield return null;
		while (targetpoint_way.Length==0) yield return null;
		while (cMonsterBox.sThis == null) yield return null;
		// The count goes up before the name lookup. It therefore rises whether or not a creature
		// is actually created.
		cStageWave.sThis.monsterCount++;
		// The integer Random.Range excludes its upper bound. With 4 way points, rnd is 0 to 3.
		int rnd = Random.Range(0,spawnpoint_way.Length);
		if (monname.ContainsKey(smon.name))
		{
			int idx = monname[smon.name];
			// A jitter of up to 0.05 on x and z keeps creatures from the same point from stacking
			// exactly.
			float rx = Random.Range(-0.05f, 0.05f);
			float rz = Random.Range(-0.05f, 0.05f);
			Vector3 sppos = spawnpoint_way[rnd]+new Vector3(rx, 0, rz);
			// The starting yaw is random between 0 and 180 degrees.
			GameObject newNPC = (GameObject)Instantiate(spawnerlist[idx].gameObject, sppos, Quaternion.Euler(0, Random.value*180, 0));
			if (newNPC)
			{
				newNPC.gameObject.SetActive(true);
				// Time.frameCount serves as both the name suffix and m_spawn_id. Two spawns
				// started in the same frame get the same id.
				int id = Time.frameCount;
				newNPC.gameObject.name += "_"+id;
				cEffectBox.sThis.DrawEffectIndex(14, newNPC.transform, newNPC.transform, 2, true);
				newNPC.transform.parent = cMonsterBox.sThis.transform;
				cCreature mon = newNPC.GetComponentInChildren<cCreature>();

				if (mon)
				{
					mon.isStartWay = true;
					// The creature is on the Ghost layer while it walks in. The code after the
					// loop switches it to Creature.
					mon.gameObject.layer = LayerMask.NameToLayer("Ghost");
					// The target uses the same index as the spawn point, so the creature walks to
					// that point's child.
					mon.m_Aibase.SetTargetPos(targetpoint_way[rnd]);
					mon.m_spawn_id = id;
					mon.spawnlist_idx = idx;
					mon.m_spawn_type = "W";
					mon.m_spawn_time = Time.time;
					mon.m_dropitem = smon.monitem;
					mon.m_level = smon.level;
					
					// Must run after spawnlist_idx is set, because that value picks the texture
					// cache slot.
					InitSpawnerTexture(mon);
					mon.SetState(true);
					
					// The loop ends once the creature is within 1 unit of its target, after more
					// than 10 seconds of accumulated frame time, or when it is destroyed. The
					// speed is set again every frame.
					float dt = 0;
					while(mon && Vector3.Distance(mon.transform.position, mon.m_Aibase.m_targetPos) > 1){
						if(dt > 10)
							break;
						dt += Time.deltaTime;
						mon.absolute_speed = 1.5f;
						yield return null;
					}
					// This is the handoff. The AI starts targeting actors, speed returns to 1, the
					// layer becomes Creature and m_act_time is stamped, but only if the creature
					// still exists.
					if (mon) { mon.isStartWay = false; mon.m_act_time = Time.time; mon.m_Aibase.m_type = AIBase.TargetType.tActor; mon.absolute_speed = 1; mon.gameObject.layer = LayerMask.NameToLayer("Creature");  }
				}
			}
		}
	}
	
	/// <summary>
	/// Walk-in spawn for a summon given by prefab name and level. It differs from SpawningWay in a
	/// smaller 0.01 jitter, a "_Summon" name suffix, isSummon, the fixed summon drop and flattening
	/// to y 0.
	/// </summary>
	public IEnumerator SpawningWaySummon(string obj_name, int level)
	{
		while (spawnpoint_way.Length==0) yield return null;
		while (targetpoint_way.Length==0) yield return null;
		while (cMonsterBox.sThis == null) yield return null;
		cStageWave.sThis.monsterCount++;
		int rnd = Random.Range(0,spawnpoint_way.Length);
		if (monname.ContainsKey(obj_name))
		{
			int idx = monname[obj_name];
			float rx = Random.Range(-0.01f, 0.01f);
			float rz = Random.Range(-0.01f, 0.01f);
			Vector3 sppos = spawnpoint_way[rnd]+new Vector3(rx, 0, rz);
			GameObject newNPC = (GameObject)Instantiate(spawnerlist[idx].gameObject, sppos, Quaternion.Euler(0, Random.value*180, 0));
			if (newNPC)
			{
				newNPC.gameObject.SetActive(true);
				newNPC.gameObject.name += "_Summon";
				cEffectBox.sThis.DrawEffectIndex(14, newNPC.transform, newNPC.transform, 2, true);
				newNPC.transform.parent = cMonsterBox.sThis.transform;
				cCreature mon = newNPC.GetComponentInChildren<cCreature>();

				if (mon)
				{
					mon.isStartWay = true;
					mon.gameObject.layer = LayerMask.NameToLayer("Ghost");
					mon.m_Aibase.SetTargetPos(targetpoint_way[rnd]);
					mon.absolute_speed = 1.5f;
					mon.isSummon = true;
					mon.spawnlist_idx = idx;
					mon.m_spawn_id = Time.frameCount;
					mon.m_spawn_type = "W";
					mon.m_spawn_time = Time.time;
					mon.m_dropitem = DropForSummon();
					mon.m_level = level;
					
					InitSpawnerTexture(mon);
					
					// Both the instantiated root and the creature component's transform are
					// flattened, because the cCreature may sit on a child object.
					newNPC.transform.position = new Vector3(newNPC.transform.position.x, 0, newNPC.transform.position.z);
					mon.transform.position = new Vector3(mon.transform.position.x, 0, mon.transform.position.z);
					
					mon.SetState(true);
					
					float dt = 0;
					while(mon && Vector3.Distance(mon.transform.position, mon.m_Aibase.m_targetPos) > 1){
						if(dt > 10)
							break;
						dt += Time.deltaTime;
						mon.absolute_speed = 1.5f;
						yield return null;
					}
					if (mon) { mon.isStartWay = false; mon.m_act_time = Time.time; mon.m_Aibase.m_type = AIBase.TargetType.tActor; mon.absolute_speed = 1; mon.gameObject.layer = LayerMask.NameToLayer("Creature"); }
				}
			}
		}
	}
	
	/// <summary>
	/// Each call builds a new MonKill with DropGold 2 and GoldCnt 1, so summons never share a drop
	/// object.
	/// </summary>
	NetworkConnector.MonKill DropForSummon()
	{
		return new NetworkConnector.MonKill()
		{
			DropGold = 2,
			GoldCnt = 1
		};
	}
	
	/// <summary>
	/// Hanging spawn. The creature is created at the Playerspawn position, moved to a random hang
	/// point with a 0.2 jitter, and DoHang is started after SetState. An object tagged Playerspawn
	/// must exist.
	/// </summary>
	public IEnumerator SpawningHang(cStageWave.SMON smon)
	{
		while (spawnpoint_hang.Length==0) yield return null;
		while (cMonsterBox.sThis == null) yield return null;
		cStageWave.sThis.monsterCount++;
		GameObject playerspawn = GameObject.FindGameObjectWithTag("Playerspawn");
		int rnd = Random.Range(0,spawnpoint_hang.Length);
		if (monname.ContainsKey(smon.name))
		{
			int idx = monname[smon.name];
			GameObject newNPC = (GameObject)Instantiate(spawnerlist[idx].gameObject, playerspawn.transform.position, Quaternion.Euler(0, Random.value*180, 0));
			if (newNPC)
			{
				float rx = Random.Range(-0.2f, 0.2f);
				float rz = Random.Range(-0.2f, 0.2f);
				// The hang point already has y -2, so the creature is placed at that height.
				newNPC.transform.position = spawnpoint_hang[rnd]+new Vector3(rx, 0, rz);
				newNPC.gameObject.SetActive(true);
				int id = Time.frameCount;
				newNPC.gameObject.name += "_"+id;
				newNPC.transform.parent = cMonsterBox.sThis.transform;
				cCreature mon = newNPC.GetComponentInChildren<cCreature>();
				
				if (mon)
				{
					// This method sets Ghost and does not restore Creature.
					mon.gameObject.layer = LayerMask.NameToLayer("Ghost");
					mon.m_spawn_id = id;
					mon.spawnlist_idx = idx;
					mon.m_spawn_type = "H";
					mon.m_spawn_time = Time.time;
					mon.m_act_time = Time.time;
					mon.m_dropitem = smon.monitem;
					mon.m_level = smon.level;
					
					InitSpawnerTexture(mon);
					mon.SetState(true);
					mon.DoHang();
				}
			}
		}
	}
	
	/// <summary>
	/// Ground spawn at a random pos point with up to 0.7 jitter on x and z. The creature is put on
	/// the Creature layer right away and flattened to y 0, with no walk-in phase.
	/// </summary>
	public IEnumerator SpawningPos(cStageWave.SMON smon)
	{
		while (spawnpoint_pos.Length==0) yield return null;
		while (cMonsterBox.sThis == null) yield return null;
		cStageWave.sThis.monsterCount++;
		int rnd = Random.Range(0,spawnpoint_pos.Length);
		if (monname.ContainsKey(smon.name))
		{
			int idx = monname[smon.name];
			float rx = Random.Range(-0.7f, 0.7f);
			float rz = Random.Range(-0.7f, 0.7f);
			Vector3 sppos = spawnpoint_pos[rnd]+new Vector3(rx, 0, rz);
			GameObject newNPC = (GameObject)Instantiate(spawnerlist[idx].gameObject, sppos, Quaternion.Euler(0, Random.value*180, 0));
			if (newNPC)
			{
				int id = Time.frameCount;
				newNPC.gameObject.SetActive(true);
				newNPC.gameObject.name += "_"+id;
				cEffectBox.sThis.DrawEffectIndex(14, newNPC.transform, newNPC.transform, 2, true);
				newNPC.transform.parent = cMonsterBox.sThis.transform;
				cCreature mon = newNPC.GetComponentInChildren<cCreature>();
				
				if (mon)
				{
					mon.gameObject.layer = LayerMask.NameToLayer("Creature");
					newNPC.transform.position = new Vector3(newNPC.transform.position.x, 0, newNPC.transform.position.z);
					mon.transform.position = new Vector3(mon.transform.position.x, 0, mon.transform.position.z);
					mon.m_spawn_id = id;
					mon.spawnlist_idx = idx;
					mon.m_spawn_type = "P";
					mon.m_spawn_time = Time.time;
					mon.m_act_time = Time.time;
					mon.m_dropitem = smon.monitem;
					mon.m_level = smon.level;
					
					InitSpawnerTexture(mon);
					mon.SetState(true);
				}
			}
		}
	}
	
	/// <summary>
	/// Ground spawn for a summon at exactly the given position, with no jitter. It still waits
	/// until pos points exist, although it does not place the creature at one.
	/// </summary>
	public IEnumerator SpawningPosSummon(string name, Vector3 pos, int level)
	{
		while (spawnpoint_pos.Length==0) yield return null;
		while (cMonsterBox.sThis == null) yield return null;
		cStageWave.sThis.monsterCount++;
		int rnd = Random.Range(0,spawnpoint_pos.Length);
		if (monname.ContainsKey(name))
		{
			int idx = monname[name];
			GameObject newNPC = (GameObject)Instantiate(spawnerlist[idx].gameObject, pos, Quaternion.Euler(0, Random.value*180, 0));
			if (newNPC)
			{
				int id = Time.frameCount;
				newNPC.gameObject.SetActive(true);
				newNPC.gameObject.name += "_"+id;
				cEffectBox.sThis.DrawEffectIndex(14, newNPC.transform, newNPC.transform, 2, true);
				newNPC.transform.parent = cMonsterBox.sThis.transform;
				cCreature mon = newNPC.GetComponentInChildren<cCreature>();
				
				if (mon)
				{
					mon.gameObject.layer = LayerMask.NameToLayer("Creature");
					newNPC.transform.position = new Vector3(newNPC.transform.position.x, 0, newNPC.transform.position.z);
					mon.transform.position = new Vector3(mon.transform.position.x, 0, mon.transform.position.z);
					mon.m_spawn_id = id;
					mon.spawnlist_idx = idx;
					mon.m_spawn_type = "P";
					mon.m_spawn_time = Time.time;
					mon.m_act_time = Time.time;
					mon.isSummon = true;
					mon.m_dropitem = DropForSummon();
					mon.m_level = level;
					
					InitSpawnerTexture(mon);
					mon.SetState(true);
				}
			}
		}
	}
	
	/// <summary>
	/// Leap spawn. A boss camera event may play, the creature flies along a random jump path, lands
	/// and waits on its animator, and then the AI takes over. If there are no jump points it
	/// returns before raising monsterCount.
	/// </summary>
	public IEnumerator SpawningJump(cStageWave.SMON smon, float speed)
	{
		while (cMonsterBox.sThis == null) yield return null;
		
		if (spawnpoint_jump.Length == 0)
			yield break;
		
		cStageWave.sThis.monsterCount++;
		
		if (monname.ContainsKey(smon.name))
		{
			int idx = monname[smon.name];
			
			// One random offset of radius 0.3 is added to every flight position and to the look
			// target, so creatures using the same path do not overlap.
			Vector3 rv = Mosframe.cMath.RandomCircle2(0.3f);
			int rnd = Random.Range(0,spawnpoint_jump.Length);
			cSpawnJump jump = spawnpoint_jump[rnd].GetComponent<cSpawnJump>();
			// The last path point is the landing point. sppos takes its x and z at height 1 and is
			// reused at landing.
			Vector3 tail = (Vector3)jump.point[jump.point.Count-1];
			Vector3 sppos = new Vector3(tail.x,0,tail.z) + (Vector3.up*1);
			GameObject newNPC = (GameObject)Instantiate(spawnerlist[idx].gameObject, sppos, Quaternion.Euler(0, Random.value*180, 0));
			if (newNPC)
			{
				newNPC.gameObject.SetActive(true);
				int id = Time.frameCount;
				newNPC.gameObject.name += "_"+id;
				newNPC.transform.parent = cMonsterBox.sThis.transform;
				cCreature mon = newNPC.GetComponentInChildren<cCreature>();
				
				if (mon)
				{
					// During the flight the creature is on the Water layer with AI targeting off.
					// Infinite drag keeps the rigidbody from moving it, and Jumpin 1 starts the
					// jump animation.
					mon.gameObject.layer = LayerMask.NameToLayer("Water");
					mon.isStartWay = true;
					mon.m_Aibase.m_type = AIBase.TargetType.None;
					mon.m_rbody.drag = float.MaxValue;
					mon.m_Animator.SetInteger("Jumpin", 1);
					mon.m_spawn_id = id;
					mon.spawnlist_idx = idx;
					mon.m_spawn_type = "J";
					mon.m_spawn_time = Time.time;
					
					InitSpawnerTexture(mon);
					bool isDelay = true;
					float dt = 0;
					bool isSpawnEff = true;
					if (spawnpoint_jump.Length > 0)
					{
						Vector3 look = Vector3.zero;
						// The creature faces the landing point plus the same random offset.
						if(jump)
							look = Mosframe.cMath.AddVector((Vector3)jump.point[jump.point.Count-1], rv);
						
						// Only BOSS0 and BOSS1 creature types trigger the camera event.
						if(mon.charType == CharType.BOSS0 ||
							mon.charType == CharType.BOSS1)
						{
							ThirdPersonCamera.sThis.boss_camera_event(mon, look);
						}
						
						// dt runs from 0 to 1 at speed per second along the spline over
						// jump.point. With speed 1 the flight takes about one second.
						while(dt < 1)
						{
							if(mon == null)
								yield break;
							
							if(dt > 0.1f)
								mon.LookAt(look);
							
							// On the first frame dt is 0, so the creature appears at the path
							// start before the one-second pause below.
							mon.transform.position = Mosframe.cMath.AddVector(Mosframe.cMath.LengthInterpSpline( jump.point, dt, 10), rv);
							
							// dt is advanced before the pause. After the pause the creature
							// resumes at its first frame's delta, not at the time spent waiting.
							dt += (Time.deltaTime*speed);
							if(isSpawnEff)
							{
								// The effect is drawn once, at the creature's first flight
								// position.
								cEffectBox.sThis.DrawEffectIndex(14, mon.transform.position, null, 2, true);
								isSpawnEff = false;
							}
							if(isDelay)
							{
								mon.LookAt(look);
								
								isDelay = false;
								// Runs only on the first iteration. The creature holds at the path
								// start facing its landing for one second.
								yield return new WaitForSeconds(1.0f);
							}
							yield return null;
						}
					}

					if(mon)
					{
						// Landing. Jumpin 2 switches the animation, the height is flattened to 0,
						// and the ragdoll is placed at sppos and put to sleep.
						mon.m_Animator.SetInteger("Jumpin", 2);
						
						mon.transform.position = new Vector3(mon.transform.position.x, 0, mon.transform.position.z);
						mon.RagDoll_pos(sppos, Quaternion.identity);
						mon.RagDoll_Sleep();
					}
						float time = 0;
						// Waits up to 2 seconds for the animator to enter Mon_BossEnterJumpin2
						// before the layer change below.
						while(mon && !mon.m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Mon_BossEnterJumpin2"))
						{
							if(time > 2.0f)
								break;
							time += Time.deltaTime;
							yield return null;
						}
						if(mon)
						{
							// Bosses go to CreatureBoss and all other types to Creature.
							if(mon.charType == CharType.BOSS0 ||
								mon.charType == CharType.BOSS1)
								mon.gameObject.layer = LayerMask.NameToLayer("CreatureBoss");
							else
								mon.gameObject.layer = LayerMask.NameToLayer("Creature");
						}
						
						time = 0;
						// Waits until the current state is at least half played, again capped at 2
						// seconds.
						while(mon && mon.m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.5f)
						{
							if(time > 2.0f)
								break;
							time += Time.deltaTime;
							yield return null;
						}
						// Drag returns to 0 and the drop and level are applied only now, after
						// which the AI targets actors.
						if(mon)
						{
							mon.isStartWay = false;
							mon.m_act_time = Time.time;
							mon.m_rbody.drag = 0;
							mon.m_dropitem = smon.monitem;
							mon.m_level = smon.level;
							mon.SetState(true);
							mon.m_Aibase.SetTargetActor();
						}
				}
			}
		}
	}
	
	/// <summary>
	/// Emerging spawn. The creature is hidden on the Pot layer and excluded while the SpawnUnder
	/// animation starts. It becomes visible once that state is entered, and its normal layer and
	/// tag return when the animation completes.
	/// </summary>
	public IEnumerator SpawningUnderground(cStageWave.SMON smon)
	{
		while (spawnpoint_underground.Length==0) yield return null;
		while (cMonsterBox.sThis == null) yield return null;
		cStageWave.sThis.monsterCount++;
		int rnd = Random.Range(0,spawnpoint_underground.Length);
		if (monname.ContainsKey(smon.name))
		{
			int idx = monname[smon.name];
			// The jitter is up to 1 unit on x and z, larger than for the other spawn types.
			float rx = Random.Range(-1f, 1f);
			float rz = Random.Range(-1f, 1f);
			Vector3 sppos = spawnpoint_underground[rnd]+new Vector3(rx, 0, rz);
			GameObject newNPC = (GameObject)Instantiate(spawnerlist[idx].gameObject, sppos, Quaternion.Euler(0, Random.value*180, 0));
			if (newNPC)
			{
				int id = Time.frameCount;
				newNPC.gameObject.SetActive(true);
				newNPC.gameObject.name += "_"+id;
				cEffectBox.sThis.DrawEffectIndex(37, newNPC.transform, newNPC.transform, 5, true);
				newNPC.transform.parent = cMonsterBox.sThis.transform;
				cCreature mon = newNPC.GetComponentInChildren<cCreature>();
				
				if (mon)
				{
					newNPC.transform.position = new Vector3(newNPC.transform.position.x, 0, newNPC.transform.position.z);
					mon.transform.position = new Vector3(mon.transform.position.x, 0, mon.transform.position.z);
					mon.m_spawn_id = id;
					mon.spawnlist_idx = idx;
					mon.m_spawn_type = "U";
					mon.m_spawn_time = Time.time;
					mon.m_dropitem = smon.monitem;
					mon.m_level = smon.level;
					
					InitSpawnerTexture(mon);
					mon.SetState(true);
					
					mon.visible_mon(false);
					// Pot layer, a cleared tag and Exclude are kept for the whole emerge animation
					// and undone together at the end.
					mon.gameObject.layer = LayerMask.NameToLayer("Pot");
					mon.gameObject.tag = null;
					mon.Exclude = true;
					mon.m_Animator.SetBool("SpawnUnder", true);
					
					float time = 0;
					// Waits up to 2 seconds for the SpawnUnder state. The creature is shown even
					// if the wait times out.
					while(mon.m_Animator && !mon.m_Animator.GetCurrentAnimatorStateInfo(0).IsName("SpawnUnder"))
					{
						if(time > 2.0f)
							break;
						time += Time.deltaTime;
						yield return null;
					}
					mon.visible_mon(true);
					
					time = 0;
					// Unlike the other waits, this one has no time limit. It continues until the
					// state's normalizedTime reaches 1 or the animator is gone.
					while(mon.m_Animator && mon.m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
					{
						yield return null;
					}
					if(mon)
					{
						mon.m_act_time = Time.time;
						mon.Exclude = false;
						mon.gameObject.layer = LayerMask.NameToLayer("Creature");
						mon.gameObject.tag = "Creature";
						mon.m_Animator.SetBool("SpawnUnder", false);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Emerging spawn for a summon. It matches SpawningUnderground but uses the given name and
	/// level, sets isSummon and uses the fixed summon drop.
	/// </summary>
	public IEnumerator SpawningUndergroundSummon(string obj_name, int level)
	{
		while (spawnpoint_underground.Length==0) yield return null;
		while (cMonsterBox.sThis == null) yield return null;
		cStageWave.sThis.monsterCount++;
		int rnd = Random.Range(0,spawnpoint_underground.Length);
		if (monname.ContainsKey(obj_name))
		{
			int idx = monname[obj_name];
			float rx = Random.Range(-1f, 1f);
			float rz = Random.Range(-1f, 1f);
			Vector3 sppos = spawnpoint_underground[rnd]+new Vector3(rx, 0, rz);
			GameObject newNPC = (GameObject)Instantiate(spawnerlist[idx].gameObject, sppos, Quaternion.Euler(0, Random.value*180, 0));
			if (newNPC)
			{
				int id = Time.frameCount;
				newNPC.gameObject.SetActive(true);
				newNPC.gameObject.name += "_"+id;
				cEffectBox.sThis.DrawEffectIndex(37, newNPC.transform, newNPC.transform, 5, true);
				newNPC.transform.parent = cMonsterBox.sThis.transform;
				cCreature mon = newNPC.GetComponentInChildren<cCreature>();
				
				if (mon)
				{
					newNPC.transform.position = new Vector3(newNPC.transform.position.x, 0, newNPC.transform.position.z);
					mon.transform.position = new Vector3(mon.transform.position.x, 0, mon.transform.position.z);
					mon.m_spawn_id = id;
					mon.spawnlist_idx = idx;
					mon.m_spawn_type = "U";
					mon.m_spawn_time = Time.time;
					
					InitSpawnerTexture(mon);
					mon.isSummon = true;
					mon.m_dropitem = DropForSummon();
					mon.m_level = level;
					mon.SetState(true);
					
					mon.visible_mon(false);
					mon.gameObject.layer = LayerMask.NameToLayer("Pot");
					mon.gameObject.tag = null;
					mon.Exclude = true;
					mon.m_Animator.SetBool("SpawnUnder", true);
					
					float time = 0;
					while(mon.m_Animator && !mon.m_Animator.GetCurrentAnimatorStateInfo(0).IsName("SpawnUnder"))
					{
						if(time > 2.0f)
							break;
						time += Time.deltaTime;
						yield return null;
					}
					mon.visible_mon(true);
					
					time = 0;
					while(mon.m_Animator && mon.m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
					{
						yield return null;
					}
					if(mon)
					{
						mon.m_act_time = Time.time;
						mon.gameObject.layer = LayerMask.NameToLayer("Creature");
						mon.gameObject.tag = "Creature";
						mon.Exclude = false;
						mon.m_Animator.SetBool("SpawnUnder", false);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Ground spawn at a position chosen by spawning_post from a long spawn group. The jitter is up
	/// to 0.7, there is no spawn-point wait, and m_spawn_type copies the entry's own type string.
	/// </summary>
	public IEnumerator SpawningLongPos(cStageWave.SMON smon, Vector3 pos)
	{
		while (cMonsterBox.sThis == null) yield return null;
		
		cStageWave.sThis.monsterCount++;
		if (monname.ContainsKey(smon.name))
		{
			int idx = monname[smon.name];
			
			float rx = Random.Range(-0.7f, 0.7f);
			float rz = Random.Range(-0.7f, 0.7f);
			Vector3 sppos = pos+new Vector3(rx, 0, rz);
			GameObject newNPC = (GameObject)Instantiate(spawnerlist[idx].gameObject, sppos, Quaternion.Euler(0, Random.value*180, 0));
			if (newNPC)
			{
				int id = Time.frameCount;
				newNPC.gameObject.SetActive(true);
				newNPC.gameObject.name += "_"+id;
				cEffectBox.sThis.DrawEffectIndex(14, newNPC.transform, newNPC.transform, 2, true);
				newNPC.transform.parent = cMonsterBox.sThis.transform;
				cCreature mon = newNPC.GetComponentInChildren<cCreature>();
				
				if (mon)
				{
					mon.gameObject.layer = LayerMask.NameToLayer("Creature");
					newNPC.transform.position = new Vector3(newNPC.transform.position.x, 0, newNPC.transform.position.z);
					mon.transform.position = new Vector3(mon.transform.position.x, 0, mon.transform.position.z);
					mon.m_spawn_id = id;
					mon.spawnlist_idx = idx;
					mon.m_spawn_type = smon.spawntype;
					mon.m_spawn_time = Time.time;
					mon.m_act_time = Time.time;
					mon.m_dropitem = smon.monitem;
					mon.m_level = smon.level;
					
					InitSpawnerTexture(mon);
					mon.SetState(true);
				}
			}
		}
	}
	
	/// <summary>
	/// Leap spawn for a long map using the jump path chosen by spawning_post. Unlike SpawningJump,
	/// the level and SetState are applied before the flight, and only the drop is applied after
	/// landing.
	/// </summary>
	public IEnumerator SpawningLongJump(cStageWave.SMON smon, float speed, cSpawnJump jump)
	{
		while (cMonsterBox.sThis == null) yield return null;
		
		cStageWave.sThis.monsterCount++;
		
		if (monname.ContainsKey(smon.name))
		{
			int idx = monname[smon.name];
			
			Vector3 rv = Mosframe.cMath.RandomCircle2(0.3f);
			// The creature is created at a point from Telrolin.FindPointInEdgePlayerPath, while
			// the flight follows the given jump path. After landing, the ragdoll is placed back at
			// this first point.
			Vector3 sppos = Telrolin.FindPointInEdgePlayerPath();
			
			// The flight positions below immediately overwrite this start position.
			GameObject newNPC = (GameObject)Instantiate(spawnerlist[idx].gameObject, sppos, Quaternion.Euler(0, Random.value*180, 0));
			if (newNPC)
			{
				newNPC.gameObject.SetActive(true);
				int id = Time.frameCount;
				newNPC.gameObject.name += "_"+id;
				newNPC.transform.parent = cMonsterBox.sThis.transform;
				cCreature mon = newNPC.GetComponentInChildren<cCreature>();
				
				if (mon)
				{
					mon.gameObject.layer = LayerMask.NameToLayer("Water");
					mon.isStartWay = true;
					mon.m_Aibase.m_type = AIBase.TargetType.None;
					mon.m_rbody.drag = float.MaxValue;
					mon.m_Animator.SetInteger("Jumpin", 1);
					mon.m_spawn_id = id;
					mon.spawnlist_idx = idx;
					mon.m_spawn_type = "J";
					mon.m_spawn_time = Time.time;
					mon.m_level = smon.level;
					
					InitSpawnerTexture(mon);
					mon.SetState(true);
					bool isDelay = true;
					float dt = 0;
					bool isSpawnEff = true;
					if (spawnpoint_jump.Length > 0)
					{
						int rnd = Random.Range(0,spawnpoint_jump.Length);
						
						Vector3 look = Vector3.zero;
						// If no jump component was passed, the creature faces the world origin.
						if(jump)
							look = Mosframe.cMath.AddVector((Vector3)jump.point[jump.point.Count-1], rv);
						
						if(mon.charType == CharType.BOSS0 ||
							mon.charType == CharType.BOSS1)
						{
							ThirdPersonCamera.sThis.boss_camera_event(mon, look);
						}
						
						while(dt < 1)
						{
							if(mon == null)
								yield break;
							
							if(dt > 0.1f)
								mon.LookAt(look);
							
							mon.transform.position = Mosframe.cMath.AddVector(Mosframe.cMath.LengthInterpSpline( jump.point, dt, 10), rv);
							
							dt += (Time.deltaTime*speed);
							if(isSpawnEff)
							{
								cEffectBox.sThis.DrawEffectIndex(14, mon.transform.position, null, 2, true);
								isSpawnEff = false;
							}
							if(isDelay)
							{
								mon.LookAt(look);
								
								isDelay = false;
								yield return new WaitForSeconds(1.0f);
							}
							yield return null;
						}
					}
					
					if(mon)
					{
						mon.m_Animator.SetInteger("Jumpin", 2);
						
						mon.transform.position = new Vector3(mon.transform.position.x, 0, mon.transform.position.z);
						// The ragdoll is reset to the point from FindPointInEdgePlayerPath, not to
						// the end of the jump path.
						mon.RagDoll_pos(sppos, Quaternion.identity);
						mon.RagDoll_Sleep();
					}
					float time = 0;
					while(mon && !mon.m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Mon_BossEnterJumpin2"))
					{
						if(time > 2.0f)
							break;
						time += Time.deltaTime;
						yield return null;
					}
					if(mon)
					{
						if(mon.charType == CharType.BOSS0 ||
							mon.charType == CharType.BOSS1)
							mon.gameObject.layer = LayerMask.NameToLayer("CreatureBoss");
						else
							mon.gameObject.layer = LayerMask.NameToLayer("Creature");
					}
					
					time = 0;
					while(mon && mon.m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.5f)
					{
						if(time > 2.0f)
							break;
						time += Time.deltaTime;
						yield return null;
					}
					// The method does not call SetState here because it already did so before the
					// flight.
					if(mon)
					{
						mon.isStartWay = false;
						mon.m_act_time = Time.time;
						mon.m_rbody.drag = 0;
						mon.m_dropitem = smon.monitem;
						mon.m_Aibase.SetTargetActor();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Kill lists are cleared first. Id 999990 starts the infinity loop, 999991 the PVP setup, and
	/// any other id the normal stage loop, with id indexing m_stagewave.
	/// </summary>
	public void spawing(int id, int dbid, int waveIdx)
	{
		cStageWave.Clear_KillMonAndEtcList();
		
		if(id == 999990)
		{
			StartCoroutine(spawning_infinity_post(id, dbid));
		}
		else if(id == 999991)
		{
			StartCoroutine(spawning_PVP_post());
		}
		else
		{
			StartCoroutine (spawning_post(id, dbid, waveIdx));	
		}
	}
	
	/// <summary>
	/// Shared reset for all three modes. It clears the break flags and the wave, kill and live
	/// counters, and marks the map as long if any object tagged Spawnpoint_long exists.
	/// </summary>
	void spawning_init()
	{
		isSpawingbreak = false;
		isSpawingbreakFinish = false;
		cStageWave.sThis.curWave = 0;
		cStageWave.sThis.KillMonsterCount = 0;
		cStageWave.sThis.monsterCount = 0;

		cStageWave.sThis.isLongMap = GameObject.FindGameObjectWithTag("Spawnpoint_long")?true:false;
	}
	
	/// <summary>
	/// Normal stage loop. It loads the wave data, runs the tutorial script in tutorial step 1, then
	/// spawns entries in order under the live-count limits.
	/// </summary>
	IEnumerator spawning_post(int id, int dbid, int waveIdx)
	{
		spawning_init();
		
		// In tutorial step 1, tutorial_stage is loaded and id and dbid are ignored. A dice stage
		// loads dice_battle_stage[waveIdx]. Any other stage loads m_stagewave[id].
		if(NetworkConnector.characterInfo.TutorialStep == 1)
			cStageWave.sThis.StageWaveLoad( cStageWave.sThis.tutorial_stage );
		else
		{
			DataBase.Item dbitm = DB.Instance.GetItem_data(dbid);
			if(Telrolin.isDiceStage(dbid))
			{
				cStageWave.sThis.StageWaveLoad( cStageWave.sThis.dice_battle_stage[waveIdx] );
			}
			else
				cStageWave.sThis.StageWaveLoad( cStageWave.sThis.m_stagewave[id] );
		}

		// maxWave is the total number of entries across all waves, not the number of waves.
		cStageWave.sThis.maxWave = cStageWave.sThis.wave.Count;
		cGUIWaveProgress.sThis.Set(0);
		
		yield return null;
		
		//for dev
		for (int i=0;i<cStageWave.sThis.wave.Count;i++)
		{
			// Logs an error for every wave entry whose name matches no prefab in spawnerlist. Such
			// entries later raise monsterCount without creating a creature.
			cStageWave.SMON smon = cStageWave.sThis.wave[i];
			bool find = false;
			for (int j=0; j<spawnerlist.Count; j++)
			{
				if (spawnerlist[j]==null) continue;
				if (smon.name == spawnerlist[j].name) find = true;		
			}
			if (!find) Debug.LogError("Not found: "+smon.name);
		}
		
		// Scripted tutorial. The loop waits for tutorial steps 12 to 13, then shows three ground
		// markers in turn. Each one is cleared when the player comes within 1 unit, advancing
		// tut_index to 14, 15 and 16. Then it plays step 17 and waits for 18.
		if(NetworkConnector.characterInfo.TutorialStep == 1)
		{
			nui_tutorial.sThis.Close();
			yield return new WaitForSeconds(2.0f);
			if(nui_tutorial.tut_index == 11)
				nui_tutorial.PlayTutorial(12);
			while(nui_tutorial.tut_index != 13)
			{
				yield return null;
			}

			yield return new WaitForSeconds(0.5f);
			
			// Effect 128 is drawn with an unlimited lifetime, so each marker lasts until the loop
			// below destroys it.
			tut_finger = cEffectBox.sThis.DrawEffectIndex(128, new Vector3(2.0f, 0.02f, 0.9f), null, float.MaxValue, true);
			Animator tut_ani = tut_finger.transform.Find<Animator>();
			tut_ani.SetInteger("Ready", 1);
			
			while(nui_tutorial.tut_index != 14)
			{
				if(Vector3.Distance(Player.sThis.transform.position, tut_finger.transform.position) < 1)
				{
					nui_tutorial.tut_index = 14;
					Destroy(tut_finger.gameObject);
				}
				yield return null;
			}
			yield return new WaitForSeconds(0.1f);
			
			tut_finger = cEffectBox.sThis.DrawEffectIndex(128, new Vector3(3.26f, 0.02f, -1.83f), null, float.MaxValue, true);
			tut_ani = tut_finger.transform.Find<Animator>();
			tut_ani.SetInteger("Ready", 1);
			while(nui_tutorial.tut_index != 15)
			{
				if(Vector3.Distance(Player.sThis.transform.position, tut_finger.transform.position) < 1)
				{
					nui_tutorial.tut_index = 15;
					Destroy(tut_finger.gameObject);
				}
				yield return null;
			}
			yield return new WaitForSeconds(0.1f);
			
			tut_finger = cEffectBox.sThis.DrawEffectIndex(128, new Vector3(0.76f, 0.02f, -2.57f), null, float.MaxValue, true);
			tut_ani = tut_finger.transform.Find<Animator>();
			tut_ani.SetInteger("Ready", 1);
			while(nui_tutorial.tut_index != 16)
			{
				if(Vector3.Distance(Player.sThis.transform.position, tut_finger.transform.position) < 1)
				{
					nui_tutorial.tut_index = 16;
					Destroy(tut_finger.gameObject);
				}
				yield return null;
			}
			
			yield return new WaitForSeconds(0.5f);
			
			if(nui_tutorial.tut_index == 16)
				nui_tutorial.PlayTutorial(17);
			
			while(nui_tutorial.tut_index != 18)
			{
				yield return null;
			}
		}

		// index walks the flat wave list across all waves. With wavecounts {3, 2}, wave 0 spawns
		// entries 0 to 2 and wave 1 spawns entries 3 and 4.
		int index = 0;
		for (int i=0;i<cStageWave.sThis.wavecounts.Count;i++)	// wave loop
		{
			if (isSpawingbreak) {isSpawingbreakFinish = true; yield break; }
			// From the second wave on, the loop waits until the live count falls to
			// waveRemainings[i]. Example: with waveRemainings[1] = 2 and 5 monsters alive, wave 1
			// starts once three of them are gone.
			while (i>0 && cStageWave.sThis.monsterCount > cStageWave.sThis.waveRemainings[i]) { if (isSpawingbreak) {isSpawingbreakFinish = true; yield break; } yield return null; }
			int count = cStageWave.sThis.wavecounts[i];
			for (int j=0;j<count;j++)	// spawner loop
			{
				// Rechecked before every entry, so no more than 20 live monsters are counted when
				// a spawn begins.
				while (cStageWave.sThis.monsterCount >= MaxMonster) { if (isSpawingbreak) {isSpawingbreakFinish = true; yield break; } yield return null; }
				// A debug switch on cStageWave that pauses spawning while set. The break flag is
				// still honoured.
				while (cStageWave.sThis.debug_wave_stop) { if (isSpawingbreak) {isSpawingbreakFinish = true; yield break; } yield return null; }
				
				//spawn monster
				cStageWave.SMON smon = cStageWave.sThis.wave[index];
				// In dice stages the entry's level is replaced with Telrolin.GetBtLevel before
				// spawning.
				if(Telrolin.isDiceStage(dbid))
					smon.level = Telrolin.GetBtLevel();
				
				Vector3 LP_pos = Vector3.zero;
				cSpawnJump longJump = null;
				
				// Types containing LP anywhere carry a group id after the letters. Example: "lp3"
				// becomes "LP3", and removing LP leaves 3. The matching Spawnpoint_long group's
				// children without cSpawnJump are the candidate positions.
				if(smon.spawntype.ToUpper().IndexOf("LP") > -1)
				{
					int myid = int.Parse( smon.spawntype.ToUpper().Replace("LP","") );
					GameObject[] longArr = GameObject.FindGameObjectsWithTag("Spawnpoint_long");
					List<Transform> PointArr = new List<Transform>();
					cSpawn_long_pos spw = null;
					Transform temp = null;
					for(int i_ = 0; i_ < longArr.Length; ++i_)
					{
						spw = longArr[i_].GetComponent<cSpawn_long_pos>();
						if(spw && spw.m_id == myid)
						{
							for(int j_ = 0; j_ < spw.transform.childCount; ++j_)
							{
								temp = spw.transform.GetChild(j_);
								if(temp.GetComponent<cSpawnJump>() == null)
								{
									PointArr.Add( temp );
								}
							}
							break;
						}
					}
				
					// One candidate position is picked at random. The spawn then waits for the
					// group's isReady flag and the entry's delay.
					int lpRnd = Random.Range(0,PointArr.Count);
					LP_pos = PointArr[lpRnd].position;
					
					// ready
					while(spw.isReady == false)
						yield return null;
					
					yield return new WaitForSeconds(smon.sec);
				}
				else if(smon.spawntype.ToUpper().IndexOf("LJ") > -1)
				{
					// Types containing LJ select the children of the matching group that do have a
					// cSpawnJump. One of them becomes the flight path for SpawningLongJump.
					int myid = int.Parse( smon.spawntype.ToUpper().Replace("LJ","") );
					GameObject[] longArr = GameObject.FindGameObjectsWithTag("Spawnpoint_long");
					List<Transform> PointArr = new List<Transform>();
					cSpawn_long_pos spw = null;
					Transform temp = null;
					for(int i_ = 0; i_ < longArr.Length; ++i_)
					{
						spw = longArr[i_].GetComponent<cSpawn_long_pos>();
						if(spw && spw.m_id == myid)
						{
							for(int j_ = 0; j_ < spw.transform.childCount; ++j_)
							{
								temp = spw.transform.GetChild(j_);
								if(temp.GetComponent<cSpawnJump>())
								{
									PointArr.Add( temp );
								}
							}
							break;
						}
					}
				
					int lpRnd = Random.Range(0,PointArr.Count);
					longJump = PointArr[lpRnd].GetComponent<cSpawnJump>();
					
					// ready
					while(spw.isReady == false)
						yield return null;
					
					yield return new WaitForSeconds(smon.sec);
				}
				else
					yield return new WaitForSeconds(smon.sec);
				
				// Rechecked after the delay, because the break flag may have been set while
				// waiting.
				if (isSpawingbreak) {isSpawingbreakFinish = true; yield break; }
				if (first_mon_id==0)
				{
					first_mon_id = smon.id;
					first_mon_level = smon.level;
				}
				// The five basic types must match exactly after upper-casing, and the long types
				// match by substring. An unknown type is only logged, yet index still advances
				// past it.
				if (smon.spawntype.ToUpper()=="W")
					StartCoroutine(SpawningWay(smon));
				else if (smon.spawntype.ToUpper()=="H")
					StartCoroutine(SpawningHang(smon));
				else if (smon.spawntype.ToUpper()=="P")
					StartCoroutine(SpawningPos(smon));
				else if (smon.spawntype.ToUpper()=="J")
					StartCoroutine(SpawningJump(smon, 1));
				else if (smon.spawntype.ToUpper()=="U")
					StartCoroutine(SpawningUnderground(smon));
				
				else if(smon.spawntype.ToUpper().IndexOf("LP") > -1)
					StartCoroutine(SpawningLongPos(smon, LP_pos));
				else if(smon.spawntype.ToUpper().IndexOf("LJ") > -1)
					StartCoroutine(SpawningLongJump(smon, 1, longJump));
				else
					Telrolin.LOOG(new object[]{"Spawn Error!!"});
				
				index++;
				// Progress is reported as the number of entries spawned so far.
				cStageWave.sThis.SetCurWave(index);
				
				//if tutorial, find first monster and stop spawning
				if(NetworkConnector.characterInfo.TutorialStep == 1 && index == 1)
				{
					cActor tut_mon = null;
					while(tut_mon == null)
					{
						// Polls every 0.1 seconds, because the spawn coroutine may not have
						// created the creature yet.
						tut_mon = Telrolin.FindNearMonster(Player.sThis, Player.sThis.transform.position, true);
						yield return new WaitForSeconds(0.1f);
					}
					tut_mon.Freeze(true);
					
					nui_tutorial.tut_index = 19;
					tut_finger = cEffectBox.sThis.DrawEffectIndex(128, tut_mon.transform.position + new Vector3(0.2f, 0.1f, 0.2f), null, float.MaxValue, true);
					Animator mo_ani = tut_finger.transform.Find<Animator>();
					mo_ani.SetInteger("Ready", 1);
					
					if(nui_tutorial.tut_index == 19)
						nui_tutorial.PlayTutorial(20);
					
					while(nui_tutorial.tut_index != 21)
					{
						yield return null;
					}
					
					// The marker stays until its animator's Ready value is set to 2 outside this
					// method.
					while(mo_ani.GetInteger("Ready") != 2)
						yield return null;
					Destroy(tut_finger.gameObject);
					
					while(true)
					{
						if(tut_mon == null)
							break;
						
						if(tut_mon.isDeath() == true)
							break;
						
						yield return new WaitForSeconds(0.1f);
					}
					
					if(nui_tutorial.tut_index == 22)
						nui_tutorial.PlayTutorial(23);
					
					while(nui_tutorial.tut_index != 24)
					{
						yield return null;
					}
					
					nui_tutorial.tut_index = 200;
				}
				
			}
		}
		// Also set on normal completion, so code waiting on this flag sees the end whether the
		// loop broke or ran out.
		isSpawingbreakFinish = true;
	}
	
	/// <summary>
	/// Infinity loop. It resets the score, opens the score UI and moves the player to pyWall_start
	/// under PyWallRoot. Then, for each wave, it starts the player's infinity phase, spawns the
	/// wave and waits until every spawned entry is killed.
	/// </summary>
	IEnumerator spawning_infinity_post(int id, int dbid)
	{
		spawning_init();
		cStageWave.sThis.m_Infinity_score = 0;
		cStageWave.sThis.StageWaveInfinityLoad();
		
		
		nui_score.sThis.Open();
		
		cStageWave.starttime_infinity = Time.time;
		infinity_kill_boss = infinity_kill_mon = 0;

		GameObject pyWallRoot = GameObject.Find("PyWallRoot");
		Transform pyWall_start = pyWallRoot.transform.FindTransform("pyWall_start");
		Player.sThis.transform.position = pyWall_start.position;
		
		yield return null;
		
		DataBase.Item dbitm = DB.Instance.GetItem_data(dbid);

		// This replaces the wave list built by StageWaveInfinityLoad with m_stageInfinity, and
		// maxWave is taken from this list.
		cStageWave.sThis.StageWaveLoad( cStageWave.sThis.m_stageInfinity );

		cStageWave.sThis.maxWave = cStageWave.sThis.wave.Count;
		cGUIWaveProgress.sThis.Set(0);
		
		yield return null;

		//test code
		for (int i=0;i<cStageWave.sThis.wave.Count;i++)
		{
			cStageWave.SMON smon = cStageWave.sThis.wave[i];
			bool find = false;
			for (int j=0; j<spawnerlist.Count; j++)
			{
				if (spawnerlist[j]==null) continue;
				if (smon.name == spawnerlist[j].name) find = true;		
			}
			if (!find) Debug.LogError("Not found: "+smon.name);
		}
			

		int index = 0;
		for (int i=0;i<cStageWave.sThis.wavecounts.Count;i++)
		{
			if (isSpawingbreak) {isSpawingbreakFinish = true; yield break; }
			
			// Each wave begins with the player AI's infinity start for that wave number. Spawning
			// waits until the AI reports infinity_battle_ready.
			Player.sThis.m_PlayerAi.infinityPlay_Start(i);
			
			while(!Player.sThis.m_PlayerAi.infinity_battle_ready)
			{
				if (isSpawingbreak) {isSpawingbreakFinish = true; yield break; }
				yield return null;
			}
			
			while (i>0 && cStageWave.sThis.monsterCount > cStageWave.sThis.waveRemainings[i]) { if (isSpawingbreak) {isSpawingbreakFinish = true; yield break; } yield return null; }
			int count = cStageWave.sThis.wavecounts[i];
			for (int j=0;j<count;j++)
			{
				while (cStageWave.sThis.monsterCount >= MaxMonster) { if (isSpawingbreak) {isSpawingbreakFinish = true; yield break; } yield return null; }
				while (cStageWave.sThis.debug_wave_stop) { if (isSpawingbreak) {isSpawingbreakFinish = true; yield break; } yield return null; }
				
				//spawn monster
				cStageWave.SMON smon = cStageWave.sThis.wave[index];
				// Every infinity entry gets a fresh, empty MonKill as its drop, replacing whatever
				// the wave data held.
				smon.monitem = new NetworkConnector.MonKill();
				yield return new WaitForSeconds(smon.sec);
				if (isSpawingbreak) {isSpawingbreakFinish = true; yield break; }
				if (first_mon_id==0)
				{
					first_mon_id = smon.id;
					first_mon_level = smon.level;
				}
				// Only the five basic types are dispatched here. Long-map types fall through to
				// the error log.
				if (smon.spawntype.ToUpper()=="W")
					StartCoroutine(SpawningWay(smon));
				else if (smon.spawntype.ToUpper()=="H")
					StartCoroutine(SpawningHang(smon));
				else if (smon.spawntype.ToUpper()=="P")
					StartCoroutine(SpawningPos(smon));
				else if (smon.spawntype.ToUpper()=="J")
					StartCoroutine(SpawningJump(smon, 1));
				else if (smon.spawntype.ToUpper()=="U")
					StartCoroutine(SpawningUnderground(smon));
				else
					Telrolin.LOOG(new object[]{"Spawn Error!!"});
				index++;
				cStageWave.sThis.SetCurWave(index);
			}
			// After a wave is spawned, the loop waits until no monster is counted alive, checking
			// every 0.1 seconds. Then it waits until the kill count catches up with the number of
			// entries spawned.
			while (cStageWave.sThis.monsterCount > 0) { if (isSpawingbreak) {isSpawingbreakFinish = true; yield break; } yield return new WaitForSeconds(0.1f); }
			while (index > cStageWave.sThis.KillMonsterCount) { if (isSpawingbreak) {isSpawingbreakFinish = true; yield break; } yield return null; }
			yield return new WaitForSeconds(1.0f);
			
			//bonus
			if(cStageWave.sThis.maxWave == cStageWave.sThis.KillMonsterCount)
				continue;
			
			// Ends the player's infinity phase and waits for it to report ready again before
			// showing the message.
			Player.sThis.m_PlayerAi.infinityPlay_End();
			
			while(!Player.sThis.m_PlayerAi.infinity_battle_ready)
			{
				if (isSpawingbreak) {isSpawingbreakFinish = true; yield break; }
				yield return null;
			}
			
			cGUI.sThis.m_SystemMessage.AddMessage("End", Color.white);
		}
		
		isSpawingbreakFinish = true;
	}
	
	/// <summary>
	/// PVP only resets the counters and sets the game mode, then waits 3 seconds. It spawns no
	/// monsters.
	/// </summary>
	IEnumerator spawning_PVP_post()
	{
		spawning_init();
		
		cStageWave.sThis.m_gameMode = cStageWave.GAMEMODE.PVP;
		
		yield return new WaitForSeconds(3.0f);
	}
	
	/// <summary>
	/// The cache is sized to spawnerlist on first use. Only the first creature of each prefab index
	/// records its textures: the skinned mesh's main texture first, then each part renderer's main
	/// texture in m_part order.
	/// </summary>
	void InitSpawnerTexture(cActor mon)
	{
		if (spawnerTexs == null) 
		{
			spawnerTexs = new ArrayList();
			for (int i=0;i<spawnerlist.Count;i++) spawnerTexs.Add(null);
		}
		// Later spawns of the same prefab find the slot filled and leave it unchanged.
		if (spawnerTexs[mon.spawnlist_idx] == null)
		{
			spawnerTexs[mon.spawnlist_idx] = new ArrayList();
			ArrayList list = (ArrayList)spawnerTexs[mon.spawnlist_idx];
			list.Add(mon.m_SkinMeshRender.material.mainTexture);
			for (int i=0;i<mon.m_part.Length;i++) list.Add(mon.m_part[i].renderer.material.mainTexture);
		}
	}

	/// <summary>
	/// Places one treasure box when the scene has at least one treasureBox_point and the network
	/// data holds at least one treasure drop. Only the first drop entry is used.
	/// </summary>
	public void init_TreasureBox()
	{
		GameObject[] point = GameObject.FindGameObjectsWithTag("treasureBox_point");
		if(point.Length>0 && NetworkConnector.TreasureDrop.Count>0)
		{
			// The point is picked at random, and the box takes that point's position and rotation.
			int randt = Random.Range(0, point.Length);
			// Drop types 4, 5 and 6 select m_TreasureBox0, 1 and 2 on cEffectBox.
			if(NetworkConnector.TreasureDrop[0].Type == 4)
            {
                m_treasureBox = (GameObject)GameObject.Instantiate(cEffectBox.sThis.m_TreasureBox0, point[randt].transform.position, point[randt].transform.rotation);
            }
            else if(NetworkConnector.TreasureDrop[0].Type == 5)
            {
                m_treasureBox = (GameObject)GameObject.Instantiate(cEffectBox.sThis.m_TreasureBox1, point[randt].transform.position, point[randt].transform.rotation);
            }
            else if(NetworkConnector.TreasureDrop[0].Type == 6)
            {
                m_treasureBox = (GameObject)GameObject.Instantiate(cEffectBox.sThis.m_TreasureBox2, point[randt].transform.position, point[randt].transform.rotation);
            }
			// The box type is the drop's Type cast to cTreasureBox.TreasureBoxType, so the two
			// numberings must agree.
			m_treasureBox.GetComponent<cTreasureBox>().m_boxType = (cTreasureBox.TreasureBoxType)NetworkConnector.TreasureDrop[0].Type;
        }
	}
	
	/// <summary>
	/// Creates a hidden copy of the first prefab once, using the static isPreActor guard. Its
	/// creature and AI components are disabled, a floating ragdoll coroutine starts on it, and the
	/// copy is destroyed after 5 seconds.
	/// </summary>
	public void PreActor()
	{
		if(isPreActor)
			return;
		
		isPreActor = true;
		
		// spawnerlist[0] must be set, because its prefab is used directly without the name map.
		GameObject newNPC = (GameObject)Instantiate(spawnerlist[0].gameObject, new Vector3(-5.7f, 5.4f, 1.0f), Quaternion.identity);
		if (newNPC)
		{
			newNPC.gameObject.SetActive(true);
			
			cCreature mon = newNPC.GetComponentInChildren<cCreature>();
			
			mon.enabled = false;
			mon.m_Aibase.enabled = false;
			
			// The floating coroutine runs on this Spawner, so it keeps running although the
			// creature component is disabled.
			StartCoroutine(mon.RagDoll_floating(Vector3.up));
			
			// Passing true includes renderers on inactive children, so every mesh stays hidden
			// even if a child is activated later.
			SkinnedMeshRenderer[] smr_arr = newNPC.GetComponentsInChildren<SkinnedMeshRenderer>(true);
			for(int i = 0; i < smr_arr.Length; ++i)
				smr_arr[i].enabled = false;
			
			MeshRenderer[] mr_arr = newNPC.GetComponentsInChildren<MeshRenderer>(true);
			for(int i = 0; i < mr_arr.Length; ++i)
				mr_arr[i].enabled = false;
			
			Destroy(newNPC, 5.0f);
		}
	}
	
}
