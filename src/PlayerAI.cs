/*
 * Drives a Player automatically. AutoPlay starts two coroutines that keep looping while isAutoPlay
 * is true. AutoPlay_post ticks every 0.2 s and uses tick counters to time attacks, rolls, catches
 * and skills. PlayerPath_post ticks every 0.1 s and walks the player along a chain of Transforms
 * tagged "Player_path", where each point's first child is the next point. When a monster comes
 * within 5 units, the walk hands off to PlayerPath_pause, which later restarts it from the nearest
 * point passing Telrolin.isPointInEdge. The infinityPlay coroutines walk separate
 * "infinity_player_path" chains, toggle walls and hiding objects, and set infinity_battle_ready
 * when done.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerAI : MonoBehaviour 
{
	/// <summary>
	/// Distance below which PlayerPath_post treats the current path point as reached and moves on
	/// to the next one.
	/// </summary>
	const float tolerance = 1.3f;
	
	Player m_player;

	public bool isAutoPlay;
	public int AutoPlayType;
	
	public bool AiRun_Mode;
	/// <summary>
	/// Counts AutoPlay_post ticks in PVP. At 60 ticks (about 12 s) run mode turns on and the
	/// counter is reset. On the fifth tick, counting the one that enabled it, the counter exceeds 4
	/// and run mode turns off again.
	/// </summary>
	public float AiRun_dy0 = 0;
	
	/// <summary>
	/// Target chosen by the most recent DoAttack call.
	/// </summary>
	cActor mon_temp = null;
	
	public enum PathType
	{
		Liner, //왕복형
		Circle,//원형 
	}
	/// <summary>
	/// Liner stops at the end of the chain, waits 3 s and then searches for the nearest point
	/// again. Circle wraps from the last point back to the root.
	/// </summary>
	public PathType pathType;
	
	Transform PlayerPath_Find;
	
	public bool isPlayerPath;
	/// <summary>
	/// When true, the Liner walk follows parent links back toward the root instead of first
	/// children.
	/// </summary>
	bool PlayerPath_reverse = false;
	
	public bool isPlayerPath_pause;
	/// <summary>
	/// Set by ResolveFindPath. It lets the wait loop in PlayerPath_pause exit once the end wall is
	/// inactive.
	/// </summary>
	public bool break_PlayerPath_pause = false;
	
	/// <summary>
	/// Holds up to three player positions, sampled about every 0.4 s, used to detect when the walk
	/// is blocked.
	/// </summary>
	List<Vector3> trace = new List<Vector3>();

	// Use this for initialization
	void Start () 
	{
		m_player = GetComponent<Player>();
	}
	
	/// <summary>
	/// A call with true while run mode is already on falls into the else branch and turns it off.
	/// While AiRun_Mode is set, DoAttack and the periodic roll are skipped, so the player just runs
	/// to the random point.
	/// </summary>
	public void Enable_AiRunMode(bool isEnable)
	{
		if( isEnable && AiRun_Mode==false )
		{
			Vector3 Pt = transform.position + cMath.RandomCircle2(7f);
			
			m_player.SetMoveTarget( Pt );
			AiRun_dy0 = 0f;
			
			AiRun_Mode = true;
		}
		else
		{
			AiRun_Mode = false;
			
			AiRun_dy0 = 0f;
		}
	}
	
	/// <summary>
	/// Clearing isAutoPlay ends the loops of both AutoPlay coroutines at their next check.
	/// </summary>
	public void DisableAutoPlay()
	{
		isAutoPlay = false;
		isPlayerPath = false;
		isPlayerPath_pause = false;
	}
	
	public void AutoPlay()
	{
		// AutoPlay_post runs up to its first yield inside StartCoroutine and sets isAutoPlay
		// first. Starting it before PlayerPath_post keeps that coroutine's loop from ending at
		// once.
		StartCoroutine( AutoPlay_post() );
		StartCoroutine( PlayerPath_post() );
	}
	
	IEnumerator AutoPlay_post()
	{
		isAutoPlay = true;
		
		// Each counter counts 0.2 s ticks. For example, dy1 reaching 30 means a roll check about
		// every 6 s.
		float dy0=0f;
		float dy1=0f;
		float dy2=0f;
		float dy3=0f;
		float dy4=0f;
		float dy5=0f;
		
		// Counts edge checks made about every 1 s that find the player within 1 unit of the edge
		// point. It is reset only when the point is farther away.
		int edgeinCount=0;
		
		while( isAutoPlay )
		{
			if( m_player==null ) yield return null;
			
			// While frozen or stunned, the player stops and no counter advances.
			if( m_player.isState_ice || m_player.isState_stun  )
			{
				m_player.stop();
				yield return new WaitForSeconds(1f);
			}
			else
			if( m_player.isDeath() )
			{
				// Clearing the counters on death makes every timed action start over after
				// revival.
				dy0=dy1=dy2=dy3=dy4=dy5=0;
				yield return new WaitForSeconds(1f);
			}
			else
			{
				///pvp 모드일때 AI
				if( cStageWave.sThis.m_gameMode==cStageWave.GAMEMODE.PVP )
				{
					///npc 사망 + 동작 중지
					if( m_player.isNpcPlayer() && Player.sThis.isDeath() )
					{
						// The continue skips the counter increments and the 0.2 s wait for this
						// pass.
						m_player.stop();
						yield return new WaitForSeconds(1f);
						continue;
					}
					
					// Random.Range(0,5) returns 0 to 4, so there is a 1 in 5 chance per tick to
					// roll away from a creature closer than 1.5 units.
					if( m_player.isAtk()==false && m_player.is_Tumble()==false && UnityEngine.Random.Range(0,5)==0 )
					{
						cActor mon = Telrolin.FindNearMonsterCreatureOnly( m_player, transform.position );
						if( mon )
						{
							float dd = Vector3.Distance( transform.position, mon.transform.position );
							if( dd < 1.5f )
							{
								Vector3 dir = cMath.RandomCircle2(1f);
								StartCoroutine( m_player.Roll( dir) );
							}
						}
					}
					
					///AI + 대쉬
					if( AiRun_dy0>=60f )
					{
						Enable_AiRunMode(true);
					}
					AiRun_dy0++;
					
					if( AiRun_Mode && AiRun_dy0>4f )
					{
						Enable_AiRunMode(false);
					}
				}
				
				if( dy0>=20f && Telrolin.MonsterCount2()==0 && cStageWave.sThis.isStageClear() )
				{
					dy0=0f;
				}
				
				if( dy1>=30f )
				{
					dy1=0f;
					
					// Rolls toward the nearest creature only when it is more than 3 units away, to
					// close the gap.
					if( m_player.isAtk()==false && AiRun_Mode==false )
					{
						cActor mon=Telrolin.FindNearMonsterCreatureOnly( m_player, transform.position );
						if( mon )
						{
							float dis = Vector3.Distance( mon.transform.position, transform.position );
							Vector3 dir = Vector3.Normalize( mon.transform.position - transform.position );
							
							if( dis>3f )
							{
								StartCoroutine( m_player.Roll(dir));
							}
						}
						
					}
				}
				
				
				//		공격 모드일 때는 빠르게 진행한다
				if( dy2>=1f )
				{
					dy2=0f;
					// dy2 reaches 1 on every tick after the first, so an attack target is chosen
					// about every 0.2 s.
					DoAttack();
				}
				
				// dy3 is reset only when a catch starts. After 60 ticks the catch is retried on
				// every tick until one succeeds.
				if( dy3>=60f && cStageWave.sThis.m_gameMode!=cStageWave.GAMEMODE.PVP )
				{
					cActor mon=Telrolin.FindNearMonsterCreatureOnly( m_player, transform.position );
					if( mon )
					{
						float dis = Vector3.Distance( mon.transform.position, transform.position );
						if( dis>2f && dis<5f )
						{
							if( m_player.isPossibleCatch(mon) )
							{
								StartCoroutine( m_player.Catch( mon ) );
								dy3=0f;
							}
						}
					}
				}
				
				if( dy4>=5f )
				{
					dy4=0f;
					
					Vector3 find = Vector3.zero;
					// Fills m_player.findEdge and the edge point find through ref.
					Telrolin.FindNearEdgePoint( m_player.transform.position, ref m_player.findEdge, ref find );
					
					if( m_player.findEdge!=null && m_player.isOperatingObj==false && cMath.isForward( find, m_player.findEdge.inner, transform.position ) )
					{
						float dis = Vector3.Distance( find, transform.position );
						if( dis < 1f )
						{
							edgeinCount++;
							if( edgeinCount>=5 )
							{
								edgeinCount=0;
								// After five near-edge checks the player rolls along the edge's
								// inner direction.
								StartCoroutine( m_player.Roll( m_player.findEdge.inner ) );
								
								//pvp 모드especially
								if( cStageWave.sThis.m_gameMode==cStageWave.GAMEMODE.PVP )
								{
									Enable_AiRunMode( false );
								}
							}
						}
						else
						{
							edgeinCount=0;
						}
					}
				}	
				
				///skill로직
				if( AutoPlayType==1 )
				{
					if( dy5>=30f && m_player.isSkill==false )
					{
						 float sdt=0f;
						
						 NetworkConnector.SkillInfo ls=null;
						
						//0.5s내 유효한 object찾기, skill
						while( sdt<0.5f )
						{
							sdt += Time.deltaTime;
							int random=Random.Range( 0, NetworkConnector.Skills.Count );
							ls = NetworkConnector.Skills[random];
							if( ls.isCooltime==false ) break;
							yield return null;
						}
						
						cActor mon=Telrolin.FindNearMonsterCreatureOnly( m_player, transform.position );
						if( mon )
						{
							float dis = Vector3.Distance( mon.transform.position, transform.position );
							// dy5 is cleared only when a creature is within 3 units. Otherwise
							// this block runs again on the next tick.
							if( dis < 3f )
							{
								dy5=0f;
								yield return new WaitForSeconds(0.5f);
									
								///0.5s내 target을 몹에 고정시킴
								sdt = 0f;
								while( sdt<0.5f )
								{
										// Unity's == override makes a destroyed monster compare
										// equal to null, which ends the aiming loop.
										if( mon== null ) break;
										
										sdt += Time.deltaTime;
										m_player.LookAtSmooth( mon.transform.position, 1000f);
										yield return null;
								}
							}
						}
					}
					
					// dy5 counts only ticks spent alive and not using a skill.
					if( m_player.isSkill==false && m_player.isDeath()==false )
					{
						dy5++;
					}
				}
				
				dy0++;
				dy1++;
				dy2++;
				dy3++;
				dy4++;
				
				yield return new WaitForSeconds(0.2f);
			}

		}

	}

	/// <summary>
	/// Returns false during tutorial step 1. It returns true when m_mapid is below the stageInfo
	/// count or the DB map is a dice stage.
	/// </summary>
	public bool isPossibleAutoPlay()
	{
		if( NetworkConnector.characterInfo.TutorialStep==1 )
		{
			return false;
		}
		
		if( NetworkConnector.stageInfo.Count > DarkLord.sThis.m_mapid )
		{
			return true;
		}
		
		if( Telrolin.isDiceStage(DarkLord.sThis.m_mapid_db) )
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// In PVP the target is the nearest player. Otherwise it is the nearest creature to a point 0.2
	/// units ahead.
	/// </summary>
	public void DoAttack()
	{
		if( m_player.isAtk()==false && AiRun_Mode==false  )
		{
			mon_temp=null;
			if( cStageWave.sThis.m_gameMode==cStageWave.GAMEMODE.PVP )
			{
				mon_temp = Telrolin.FindNearPlayerOnly( m_player, transform.position );
			}
			else
			{
				Vector3 v3 = transform.position + transform.forward*0.2f;
				mon_temp = Telrolin.FindNearMonsterCreatureOnly( m_player, v3 );
			}
			
			if( mon_temp )
			{
				///돌진 up, 떨어졌을 경우 break
				bool skip = ( mon_temp.m_isGroundOut && mon_temp.isFalling() )
					|| ( cStageWave.sThis.isLongMap && isPlayerPath_pause==false );
				
				if( skip==false )
				{
					///링아웃일 시 다른 타겟 (몸빵)
					if( mon_temp.m_isRingout )
					{
						mon_temp = Telrolin.FindMonsterCreatureRandom( m_player, transform.position );
						if( mon_temp )
						{
							m_player.SetTargetActor( mon_temp );
						}
					}
					else
					{
						m_player.SetTargetActor( mon_temp );
					}
				}
			}
		}
		
		///PVP 모드가 아닐 시,
		if( m_player.m_targetActor!=null && m_player.m_targetActor.isDeath()==false 
			&& cStageWave.sThis.m_gameMode!=cStageWave.GAMEMODE.PVP )
		{
			// Outside PVP, a living target that is ringed out or down-hit is swapped for another
			// monster within 2.5 units.
			if( m_player.m_targetActor.m_isRingout || m_player.m_targetActor.isMon_down_hit )
			{
				cActor mon = Telrolin.FindNearMonster_exclude( m_player, m_player.m_targetActor, transform.position );
				if( mon )
				{
					float dis = Vector3.Distance(transform.position, mon.transform.position);
					if( dis < 2.5f )
					{
						m_player.SetTargetActor( mon );
					}
				}
			}
		}
	}
	
	
	IEnumerator PlayerPath_pause()
	{
		// The flag is set before the first yield. Repeated starts from PlayerPath_post every 0.1 s
		// while a monster is near therefore return at once.
		if( isPlayerPath_pause ) yield break;
		
		isPlayerPath_pause=true;
		
		m_player.stop();
		
		while(true)
		{
			cActor mon = Telrolin.FindNearMonsterStartWay( m_player, transform.position, true );
			
			// The wait can end only once the end wall exists and is inactive. Then it needs no
			// monster, the break flag, or the nearest monster farther than 10 units.
			if( cSpawn_long_pos.curThis && cSpawn_long_pos.curThis.BlackWall_End && cSpawn_long_pos.curThis.BlackWall_End.gameObject.activeSelf==false )
			{
				if( mon==null ) break;
				if( break_PlayerPath_pause ) break;
				if( Vector3.Distance( transform.position, mon.transform.position ) > 10 ) break;
			}
			
			yield return new WaitForSeconds(1f);
		}
		
		yield return new WaitForSeconds(1f);
		
		isPlayerPath = false;
		isPlayerPath_pause=false;
		break_PlayerPath_pause = false;
		
		//get path list
		GameObject pypath_root = GameObject.FindGameObjectWithTag("Player_path");	
		
		// If no point lies in the edge, isPlayerPath stays false and PlayerPath_post picks the
		// nearest point on a later tick.
		PlayerPath_Find = FindPathPointinEdge( pypath_root.transform );
		if( PlayerPath_Find ) isPlayerPath=true;
	}
	
	/// <summary>
	/// The path is walked only on long maps and only while not paused and no mission result is
	/// pending.
	/// </summary>
	IEnumerator PlayerPath_post()
	{
		GameObject pypath_root = GameObject.FindGameObjectWithTag("Player_path");	
		
		float dy0=0f;
		
		while( isAutoPlay )
		{
			if( m_player ==null ) yield return null;
			if( pypath_root==null ) yield return null;
			
			if( m_player.isState_ice || m_player.isState_stun )
			{
				m_player.stop();
				yield return new WaitForSeconds(1f);
			}
			else
			{
				if( cStageWave.sThis.isLongMap )
				{
					///제일 가까운 위치에 있는 몬스터, player와 몬스터의 distance가 5보다 적을때
					cActor mon = Telrolin.FindNearMonsterStartWay( m_player, transform.position, true );
					if( mon )
					{					
						if( Vector3.Distance( transform.position, mon.transform.position ) < 5 )
						{
							// Started on every tick while a monster is within 5 units. The guard
							// in PlayerPath_pause keeps only one instance running.
							StartCoroutine( PlayerPath_pause() );
						}
					}
					
					//플레이어에게 임무가 존재
					if( cStageWave.sThis.MissionResult!=-1 )
					{
						m_player.stop();
					}
					else
					if( isPlayerPath_pause==false )
					{
						if( pathType==PathType.Liner )
						{
							//이동경로가 멈추어 있을때
							if( isPlayerPath==false )
							{
								//player path를 검색
								if( pypath_root )
								{
									PlayerPath_Find = FindPathPoint( pypath_root.transform );
									if( PlayerPath_Find ) isPlayerPath=true;
								}
							}
							//앞 or 후 포인트 찾기
							else
							{
						        if( PlayerPath_reverse )
						        {
						            if( Vector3.Distance(transform.position, PlayerPath_Find.position) < tolerance)
						            {
						                if( PlayerPath_Find.parent!=null )
						                {
						                    PlayerPath_Find = PlayerPath_Find.parent;
						                    m_player.SetMoveTarget( PlayerPath_Find.position );
						                   
						                }
						                //이동경로 다 돌았으면
						                else
						                {
											// After 3 s the next tick runs FindPathPoint, which at
											// the end of a Liner chain usually returns the last
											// point, so the player stays there.
											yield return new WaitForSeconds(3f);
											isPlayerPath = false;
											PlayerPath_reverse = false;
						                }
						            }
						            else
						            {
						                m_player.SetMoveTarget( PlayerPath_Find.position );
						            }
						        }
						        else
						        {
						            if( Vector3.Distance(transform.position, PlayerPath_Find.position) < tolerance )
						            {
						                if( PlayerPath_Find.childCount>0 )
						                {
						                    PlayerPath_Find = PlayerPath_Find.GetChild(0);
						                    m_player.SetMoveTarget( PlayerPath_Find.position );
						                }
						                else
						                {
											yield return new WaitForSeconds(3f);
											isPlayerPath = false;
											PlayerPath_reverse = false;   
						                }
						            }
						            else
						            {
						                m_player.SetMoveTarget( PlayerPath_Find.position );
						            }
						        }
							}
						}
						else
						if( pathType==PathType.Circle )
						{
							if( isPlayerPath==false )
							{
								//smallest값 찾기
								PlayerPath_Find = FindPathPoint( pypath_root.transform );
								if( PlayerPath_Find ) isPlayerPath=true;
							}
							else
							{
								///움직임 tolerance
								if( Vector3.Distance(transform.position, PlayerPath_Find.position) < tolerance )
								{
									///다음위치 있으면
									if( PlayerPath_Find.childCount>0 )
									{
										// The target for the new point is sent on the next tick,
										// when the distance check fails and the else branch runs.
										PlayerPath_Find = PlayerPath_Find.GetChild(0);
									}
									else
									{
										PlayerPath_Find = pypath_root.transform;
									}
								}
								else
								{
			                 		m_player.SetMoveTarget( PlayerPath_Find.position );
								}
							}
						}
					}
				}
			
				
				//0.3s dy0 위치 체크
				if( dy0>3f  ) 
				{
					if( pypath_root && isPlayerPath && isPlayerPath_pause==false && m_player.isRun() )
					{
						trace.Add( m_player.transform.position );
						if( trace.Count>3 )
							trace.RemoveAt(0);
						
						// With samples (0,0,0), (0.2,0,0) and (0.3,0,0), both later samples are
						// within 0.5 of the oldest. blocked_cnt becomes 2 and the nearest point is
						// picked again.
						if( trace.Count>=3 )
						{
							int blocked_cnt=0;
							
							for(int i=1 ; i<trace.Count ; i++ )
							{
								float d = Vector3.Distance( trace[0], trace[i] );
								if( d < 0.5f )
								{
									blocked_cnt ++;
								}
							}
							
							if( blocked_cnt>=2 )
							{
								trace.Clear();
								PlayerPath_Find = FindPathPoint( pypath_root.transform );
							}
						}
					}
					
					dy0=0f;
				}
				
				dy0++;
				
				yield return new WaitForSeconds(0.1f);
			}
		}
	}
	
	/// <summary>
	/// Walks the first-child chain from the root and returns the point closest to the player. The
	/// root counts as a candidate, so the result is not null.
	/// </summary>
	Transform FindPathPoint( Transform root )
	{
		Transform temp = root;
		
		float sMin = float.MaxValue;
		Transform smallest = null;
		while( true )
		{
			float dd = Vector3.Distance( transform.position, temp.position );
			
			//smallest > dd
			if( dd < sMin )
			{
				sMin = dd;
				smallest = temp;
			}
	
	        if( temp.childCount>0 ) temp = temp.GetChild(0);
	        else break;
		}
		
		return smallest;
	}
	
	/// <summary>
	/// Same walk, but only points inside the edge count, so the result is null when none qualify.
	/// </summary>
	Transform FindPathPointinEdge( Transform root )
	{
		Transform temp = root;
		
		float sMin = float.MaxValue;
		Transform smallest = null;
		while( true )
		{
			float dd = Vector3.Distance( transform.position, temp.position );
			
			if( Telrolin.isPointInEdge(temp.position) && dd < sMin )
			{
				sMin = dd;
				smallest = temp;
			}
	
	        if( temp.childCount>0 ) temp = temp.GetChild(0);
	        else break;
		}
		
		return smallest;
	}
	
	
	/// <summary>
	/// Points the path at the nearest point inside the edge and sets the break flag so the pause
	/// loop can exit.
	/// </summary>
	public void ResolveFindPath()
	{
		//get path list
		GameObject pypath_root = GameObject.FindGameObjectWithTag("Player_path");	
		
		PlayerPath_Find = FindPathPointinEdge( pypath_root.transform );
		
		break_PlayerPath_pause = true;
	}
	
	public void infinityPlay_Start(int index)
	{
		StartCoroutine( infinityPlay_Start_post(index) );
	}

	public bool infinity_battle_ready = false;
	
	GameObject topcol;
	Transform pyWall_start;
	Transform pyWall_end;
	
	Transform hiding_option1;
	Transform hiding_option2;	
	Transform hiding;	
	
	GameObject useingLM;
	
	/// <summary>
	/// Scene objects are looked up once and cached, since topcol stays set after the first call.
	/// </summary>
	IEnumerator infinityPlay_Start_post(int index)
	{
		infinity_battle_ready = false;
		
		if( topcol==null )
		{
			topcol =  GameObject.Find("pyTopCollider(Clone)");
			
			GameObject pyWallRoot=GameObject.Find("PyWallRoot");
			
			pyWall_start = Telrolin.FindTransform( pyWallRoot.transform, "pyWall_start" );
			pyWall_end = Telrolin.FindTransform( pyWallRoot.transform, "pyWall_end" );
			
			useingLM = GameObject.Find("UsingLM");
		
			hiding_option1 = Telrolin.FindTransform( useingLM.transform, "Hiding_option_1" );
			hiding_option2 = Telrolin.FindTransform( useingLM.transform, "Hiding_option_2" );
			hiding = Telrolin.FindTransform( useingLM.transform, "Hiding" );
		}	
		
		yield return null;
		
		Telrolin.Find_UILabel( useingLM.transform, "nui_mapinfo", "Label" ).text = "" + (index+1);
		
		GameObject[] pypath_root = GameObject.FindGameObjectsWithTag("infinity_player_path");
		
		GUIFade.FadeIn(1f);
		GUIFade.DoFadeIn(0.5f);
		
		Transform nextpoint=null;
		// Of the two tagged roots, the one named Player_path_start is used; otherwise the other
		// one is taken.
		if( pypath_root[0].name =="Player_path_start" )
		{
			nextpoint=pypath_root[0].transform;
		}
		else
		{
			nextpoint=pypath_root[1].transform;
		}
		
		m_player.SetMoveTarget( nextpoint.transform.position );
		
		while(true)
		{
			float d = Vector3.Distance( transform.position, nextpoint.position );
			// Advances along the first-child chain when within 1 unit and ends at the point with
			// no children.
			if( d < 1f )
			{
				if( nextpoint.childCount>0 )
				{
					nextpoint = nextpoint.GetChild(0);
					m_player.SetMoveTarget( nextpoint.transform.position );
				}
				else
				{
					break;
				}
			}
			
			yield return null;
		}
		
		// Once the chain is finished, both walls are turned on and the battle is marked ready.
		topcol.SetActive(false);
		
		
		
		//black wall start..
		pyWall_start.gameObject.SetActive(true);
		pyWall_end.gameObject.SetActive(true);
		
		infinity_battle_ready = true;
	}
	
	public void infinityPlay_End( )
	{
		StartCoroutine( infinityPlay_End_post() );
	}
	
	IEnumerator infinityPlay_End_post()
	{
		infinity_battle_ready = false;
		
		GameObject[] pypath_root = GameObject.FindGameObjectsWithTag("infinity_player_path");
				
		topcol.SetActive(false);
		
		// Both walls are turned off before the walk so the player can leave the area.
		pyWall_start.gameObject.SetActive(false);
		pyWall_end.gameObject.SetActive(false);
		
		yield return null;
				
		Transform nextpoint=null;
		if( pypath_root[0].name=="Player_path_end" )
		{
			nextpoint=pypath_root[0].transform;
		}
		else
		{
			nextpoint=pypath_root[1].transform;
		}
		
		// Re-sends the move target every 0.5 s until the player is within 1 unit of the end root.
		while( Vector3.Distance( transform.position, nextpoint.position ) > 1f  )
		{
			m_player.SetMoveTarget( nextpoint.transform.position );
			
			yield return new WaitForSeconds(0.5f);
		}
		
		while(true)
		{
			float d = Vector3.Distance( transform.position, nextpoint.position );
			if( d < 1f )
			{
				if( nextpoint.childCount>0 )
				{
					nextpoint = nextpoint.GetChild(0);
					m_player.SetMoveTarget( nextpoint.transform.position );
				}
				else
				{
					break;
				}
			}
			
			yield return null;
		}

		cGUI.sThis.m_Fade.gameObject.SetActive(true);
		GUIFade.FadeOut(2f);

		
		while( GUIFade.isDoingFadeOut() )
		{
			yield return null;
		}	
		
		Transform startway=null;
		if( pypath_root[0].name=="Player_path_start" )
		{
			startway=pypath_root[0].transform;
		}
		else
		{
			startway=pypath_root[1].transform;
		}
		
		// After the fade-out the player is placed at the start root and leftover monsters and
		// drops are destroyed.
		transform.position = startway.position;
		
		////남은 몬스터 파괴
		Telrolin.DestroyAllMonster();
		
		//남은 아이템 파괴
		Telrolin.DestroyAllDropItem();
		
		hiding_option1.gameObject.SetActive(true);
		hiding_option2.gameObject.SetActive(true);
		hiding.gameObject.SetActive(true);
		
		// The camera cycles through 0, 40, 100, 180, 260 and 330, then back to 0. Each step turns
		// off some of the hiding objects that were just enabled, and any other angle leaves all
		// three on.
		if( cStageWave.sThis.CameraRotate==0 )
		{
			cStageWave.sThis.CameraRotate=40;
			
			hiding_option2.gameObject.SetActive(false);
		}
		else
		if( cStageWave.sThis.CameraRotate==40 )
		{
			cStageWave.sThis.CameraRotate=100;
			
			hiding_option1.gameObject.SetActive(false);
			hiding_option2.gameObject.SetActive(false);
			hiding.gameObject.SetActive(false);
		}
		else
		if( cStageWave.sThis.CameraRotate==100 )
		{
			cStageWave.sThis.CameraRotate=180;
			
			hiding_option1.gameObject.SetActive(false);
			hiding.gameObject.SetActive(false);
		}
		else
		if( cStageWave.sThis.CameraRotate==180 )
		{
			cStageWave.sThis.CameraRotate=260;
		}
		else
		if( cStageWave.sThis.CameraRotate==260 )
		{
			cStageWave.sThis.CameraRotate=330;
		}
		else
		if( cStageWave.sThis.CameraRotate==330 )
		{
			cStageWave.sThis.CameraRotate=0;
		}
		
		infinity_battle_ready=true;
	}
}
