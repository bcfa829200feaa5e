/*
 * A pet iceball flies level and straight, removing itself beyond m_range. On touching a creature,
 * it damages and debuffs every creature within radius 2 of the hit creature, without drawing an
 * effect. Set must run first to supply the start point, the aim and the owning pet.
 */
using UnityEngine;
using System.Collections.Generic;

public class cProjectile_pet_iceball : MonoBehaviour
{
    public float m_range;
    public float m_speed;

    Vector3 m_StartPos;
    Vector3 m_TargetPos;
    cActor m_pet;
    
    public void Set(Vector3 StartPos, Vector3 targetPos, cActor pet)
    {
        m_StartPos = StartPos;
        m_TargetPos = targetPos;
        // The flattened target keeps LookAt horizontal.
        m_TargetPos.y = StartPos.y;


        transform.position = StartPos;
        transform.LookAt(m_TargetPos);
        m_pet = pet;
    }
    void Update()
    {


        // Time-scaled, so m_speed is a distance per second.
        transform.position += transform.forward * Time.smoothDeltaTime * m_speed;
        float dist = Vector3.Distance(m_StartPos, transform.position);
        if (dist > m_range)
            GameObject.Destroy(transform.gameObject);
    }

    void OnTriggerEnter(Collider coll)
    {

        if (coll.gameObject.tag == "Creature")
        {
            cActor _target = coll.GetComponent<cActor>();
            if (_target)
            {
                float _range = 5.0f;
                Vector3 _atPos = _target.transform.position;
                _atPos.y = 0.0f;
                // Destroy is deferred to the end of the frame, so the search and damage below
                // still run.
                GameObject.Destroy(transform.gameObject);

                // The radius-2 search is centred on the creature at ground height; the hit
                // creature itself is expected to be in the list.
                List<cActor> _list = Telrolin.FindNearMonstersCreatureOnly(m_pet, _atPos, 2);
                if (_list != null)
                {
                    foreach (cActor _actortemp in _list)
                    {
                        if (_actortemp)
                        {

                            // Every found creature takes the same argument, 10, with no bonus for
                            // the one actually hit. Each must have an NPC_DamageReceiver.
                            _actortemp.GetComponent<NPC_DamageReceiver>().DamagebyPet(10, m_pet);
                            Vector3 _atPos2 = _actortemp.transform.position;
                            _atPos2.y = 0.0f;
                            _actortemp.Debuff_Add(1100000454, m_pet);
                        }
                    }
                }
            }
        }
    }
    void OnTriggerExit(Collider coll)
    {
    }
}
