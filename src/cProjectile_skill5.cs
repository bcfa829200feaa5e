/*
 * A stationary skill area. On physics ticks gated by Telrolin.delay2 with a 0.1 interval, it
 * damages every creature within radius 1 of its position. Set must run first to store the skill
 * info.
 */
using UnityEngine;
using System.Collections.Generic;

public class cProjectile_skill5 : MonoBehaviour
{
    NetworkConnector.SkillInfo m_learnSkill;

    /// <summary>
    /// Holds the timing state that delay2 updates by reference between ticks.
    /// </summary>
    float delay0;
    public void Set(NetworkConnector.SkillInfo learnSkill)
    {
        m_learnSkill = learnSkill;
       
    }
    void Update()
    {
      
    
    }

    void FixedUpdate()
    {
        if (Telrolin.delay2(ref delay0, 0.1f))
        {
            // A null owner is passed, and the search is centred on this object's position.
            List<cActor>_list = Telrolin.FindNearMonstersCreatureOnly(null,  transform.position, 1);
            if (_list != null)
            {
                foreach (cActor _actortemp in _list)
                {
                    if (_actortemp)
                    {
                       float damage = cPlayerBox.GetSkill_damage(m_learnSkill, Player.sThis, _actortemp);
                       // Every listed creature must carry an NPC_DamageReceiver; the damage is
                       // credited to the player instance.
                       _actortemp.GetComponent<NPC_DamageReceiver>().Damage(3, false, DamType.WEAKEN, DamEffType.NORMAL, Player.sThis);
                    }
                }
            }
        }
       
    }
}
