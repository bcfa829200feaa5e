/*
 * Takes hits for a character carrying a cActor. Pet hits are applied here, and other damage is
 * forwarded to cActor.Damage. DamagebyPet subtracts health unless the actor is defending, then
 * picks a reaction by pet type for ordinary characters, and calls DoDeath once the actor is dead.
 * DoDeath may draw an effect, destroys the health bar and then hands over to cActor.DoDeath.
 */
using AlsaVik;
using UnityEngine;

public class NPC_DamageReceiver : MonoBehaviour
{
    // Declare variables
    cActor mon;
    private UnityEngine.Animator m_Animator;

    private void Awake()
    {
        // Set variables
        this.m_Animator = this.GetComponent<Animator>();
        // Both components are cached once in Awake and read on every hit.
        this.mon = gameObject.GetComponent<cActor>();
    }

    public void DamagebyPet(int val,  cActor offence)
    {
        // A dead actor ignores further pet hits.
        if (mon && mon.isDeath()) return;
        
        if (mon != null)
        {
            if (mon.m_Animator && !mon.m_Animator.GetBool("Defence"))
            {
                // Example: a LIGHT pet dealing 10 to an undead target subtracts 30 health and
                // draws 30 as the number.
                if ((offence as cPet).m_pet_type == PETTYPE.LIGHT && Telrolin.isUndead(mon))
                    val *= 3;
                mon.AddHealth(-val, false);
                mon.Healthbar_reload();
                StartCoroutine(mon.whiteMat());
                nui_DamageNumber.sThis.DrawNumber(val, mon.m_bone_MiddleSpine.position, Color.yellow);
            }
            
            cPet pet = offence as cPet;
            Vector3 dir = Vector3.Normalize(new Vector3(offence.transform.position.x, mon.transform.position.y, offence.transform.position.z) - mon.transform.position);

            // Reactions are skipped for OFFENCE characters, stunned or ragdolled actors and both
            // boss types.
            if (mon.charType != AlsaVik.CharType.OFFENCE &&
            !mon.isState_stun &&
            !mon.isRagDoll &&
            mon.charType != AlsaVik.CharType.BOSS0 &&
            mon.charType != AlsaVik.CharType.BOSS1)
            {
                if (pet.m_pet_type == PETTYPE.ELECT)
                {
                    // A 20 percent roll applies that debuff; otherwise a knock-down coroutine
                    // starts from the attacker's position.
                    if (Random.Range(0, 100) < 20)
                        mon.Debuff_Add(1100000452, offence);
                    else
                        StartCoroutine(mon.mon_down_hit(offence.transform.position));
                }
                else if (pet.m_pet_type == PETTYPE.DARK)
                {
                    // DARK pets heal the player by val, even when the Defence bool blocked the
                    // damage.
                    Player.sThis.AddHealth(val);
                }
                else if (mon.m_Animator && !mon.isFloating && !mon.m_mover.m_isPush && !mon.isDeath() && !mon.isRagDoll)
                {
                    StartCoroutine(mon.m_mover.AniDamage());
                }
                
            }

            // Checked after the hit so that the killing blow triggers DoDeath.
            if (mon.isDeath())
                DoDeath();
        }
    }

    public void Damage(float val, bool isCritical, DamType type, DamEffType effType, cActor offence)
    {
        if (mon != null)
        {
            mon.Damage(val, isCritical, type, effType, offence);
        }
    }
    public void DoDeath()
    {
        // The effect is drawn only for actors that are neither DEFENCE nor OFFENCE and are
        // targeting the player.
        if (mon.charType != CharType.DEFENCE && mon.charType != CharType.OFFENCE && mon.isTargetingPlayer())
            cEffectBox.sThis.DrawEffectIndex(30, mon.m_bone_Head.position);
        if (mon.m_healthbar)
            Destroy(mon.m_healthbar.gameObject);
        mon.DoDeath();
    }
}
