/*
 * Flies straight on the horizontal plane from the pet toward its target's position at launch. It
 * damages the first creature-tagged object with an NPC_DamageReceiver it touches, then bursts and
 * removes itself. Set must be called first; it also schedules removal after ten seconds.
 */
using UnityEngine;

public class cProjectile_pet_darkball : MonoBehaviour
{
    public float m_speed;

    float m_dt;
    cActor m_pet;
    public cActor m_target;

    public void Set(cActor pet, cActor target)
    {
        m_pet = pet;
        m_target = target;
        m_dt = 0;

        Vector3 _dir1 = m_target.transform.position - m_pet.transform.position;
        // Height is dropped so the flight stays level.
        _dir1.y = 0;
        Vector3 _dir2 = Vector3.Normalize(_dir1);

        this.transform.rotation = Quaternion.LookRotation(_dir2);
        GameObject.Destroy(gameObject, 10);
    }

    void Update()
    {
        // Movement stops once the target is destroyed, but the ten-second removal still applies.
        if (m_target == null)
            return;

        // Translate moves along the projectile's own forward axis.
        transform.Translate(Vector3.forward * Time.deltaTime * m_speed);
        m_dt += Time.deltaTime;
    }
    void OnTriggerEnter(Collider coll)
    {
        if (coll.gameObject.tag == "Creature")
        {
            NPC_DamageReceiver _receiver = coll.GetComponent<NPC_DamageReceiver>();
            if (_receiver)
            {
                // Any creature that is hit takes damage, not only m_target.
                _receiver.GetComponent<NPC_DamageReceiver>().DamagebyPet(8, m_pet);
                cEffectBox.sThis.DrawEffectIndex(56, transform.position, null, 2, true);
                GameObject.Destroy(transform.gameObject);
            }

        }
    }
}
