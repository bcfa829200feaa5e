/*
 * A pet light ball launches up to 90° off the line to its target and curves back toward it. It
 * accelerates from speed 1 to 5 as it flies. On touching a creature with an NPC_DamageReceiver it
 * deals damage, bursts and removes itself. Set must be called before Update uses m_pet and
 * m_target.
 */
using UnityEngine;

public class cProjectile_pet_lightball : MonoBehaviour
{
    public float m_speed;

    float m_dt;
    cActor m_pet;
    public cActor m_target;
    float gg = 1;
    public void Set(cActor pet, cActor target)
    {
        m_pet = pet;
        m_target = target;
        m_dt = 0;

        Vector3 _dir1 = m_target.transform.position - m_pet.transform.position;
        _dir1.y = 0;
        Vector3 _dir2 = Vector3.Normalize(_dir1);

        this.transform.rotation = Quaternion.LookRotation(_dir2);
        // A random yaw spread of ±90° makes the ball start off-line, so it visibly homes in.
        this.transform.Rotate(0, Random.Range(-90f, 90f), 0);
        GameObject.Destroy(gameObject, 10);
    }

    void Update()
    {
        gg += Time.deltaTime * 5;
        // Speed grows by 5 per second, so it reaches the cap of 5 after 0.8 s.
        gg = Mathf.Clamp(gg, 1, 5);

        if (m_target != null)
        {
            Vector3 _pastD = transform.forward;
            Vector3 _dir = (m_target.transform.position - transform.position).normalized;

            // The cross product's y is signed by which side the target lies on and grows with the
            // angle. Multiplying by m_dt*5 makes steering stronger over time; at m_dt 1 with the
            // target 90° aside, that gives 5° per frame.
            float _crossP = Vector3.Cross(_pastD, _dir).y * (m_dt * 5);

            transform.Rotate(0, _crossP, 0);
        }
        transform.Translate(Vector3.forward * Time.deltaTime * gg);
        m_dt += Time.deltaTime;
        // The cap at 10 limits turning to at most about 50° per frame.
        m_dt = Mathf.Clamp(m_dt, 0, 10);
    }
    void OnTriggerEnter(Collider coll)
    {
        if (coll.gameObject.tag == "Creature")
        {
            NPC_DamageReceiver _receiver = coll.GetComponent<NPC_DamageReceiver>();
            if (_receiver)
            {
                _receiver.GetComponent<NPC_DamageReceiver>().DamagebyPet(10, m_pet);
                cEffectBox.sThis.DrawEffectIndex(55, transform.position, null, 2, true);
                GameObject.Destroy(transform.gameObject);
            }

        }
    }
}
