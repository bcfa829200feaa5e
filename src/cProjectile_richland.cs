/*
 * Fires along a direction, and only between 0.3 and 1 s after launch turns toward the shooter's
 * current target. It damages that target alone on contact. It is removed after travelling m_range
 * or after five seconds, whichever comes first.
 */
using UnityEngine;

public class cProjectile_richland : MonoBehaviour
{
    public GameObject m_hit_effect;
    public cActor m_actor;
    public float m_speed;

    Vector3 m_StartPos;
    public float m_range = 10;
    float m_starttime;
    public void Set(Vector3 StartPos, Vector3 dir, cActor actor)
    {
        m_StartPos = StartPos;
        m_actor = actor;
        // The launch time anchors both the steering window and the five-second limit.
        m_starttime = Time.time;

        transform.position = StartPos;
        transform.LookAt(StartPos + dir * 2);

 
    }
    void Update()
    {


        transform.position += transform.forward * Time.smoothDeltaTime * m_speed;
        float bbtime = Time.time - m_starttime;
        // Steering runs only while the shooter still has a target and the flight age is between
        // 0.3 and 1 s.
        if (bbtime > 0.3f && bbtime < 1.0f && m_actor.m_targetActor)
        {
            float _angle = cMath.ContAngle2(transform.position, transform.forward, m_actor.m_targetActor.transform.position);

            // The angle is scaled by frame time and doubled, then capped at ±10 per frame. At a
            // 30° offset and 60 fps, the turn is about 1°.
            _angle = _angle * Time.deltaTime * 2;
            _angle = Mathf.Clamp(_angle, -10, 10);
            Vector3 _kk = cMath.Rotate4(transform.forward, _angle);
            cMath.Rotate(transform, _angle);
            
        }
        // Range is straight-line distance from the start, so curving shortens the actual path
        // allowed.
        float dist = Vector3.Distance(m_StartPos, transform.position);
        if (dist > m_range)
            GameObject.Destroy(transform.gameObject);

        if (Time.time - m_starttime > 5)
            GameObject.Destroy(transform.gameObject);
    }

    void OnTriggerEnter(Collider coll)
    {

        if (Telrolin.isInBitFlag(coll.gameObject.layer, (int)cActor.CreatureLayer3))
        {
            Telrolin.LOOG("cProjectile충돌 ", coll);
            cActor _target = coll.gameObject.GetComponent<cActor>();
            // Other creatures are ignored; the target is read from the shooter at contact time.
            if (_target && m_actor.m_targetActor && _target == m_actor.m_targetActor)
            {
                _target.DoDamageReceiver(cActor.GetMonsterDamage(m_actor, m_actor.m_targetActor) * 1.5f, false, DamType.IMPACT, DamEffType.NORMAL, m_actor);
            }
        }
    }

    void OnTriggerExit(Collider coll)
    {
    }
}
