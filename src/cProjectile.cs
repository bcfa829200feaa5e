/*
 * Flies a straight, level line toward a point and damages only the one actor it was aimed at. It
 * removes itself after travelling m_range. Set must be called first, because it fixes the start,
 * the aim, the shooter and the intended target used by Update and OnTriggerEnter. The two static
 * helpers spawn short-lived physics bodies of an arrow or an axe, tossed mostly upward and
 * spinning.
 */
using UnityEngine;

public class cProjectile : MonoBehaviour
{
    public GameObject   m_hit_effect;
    public cActor m_actor;
    public cActor       m_target;
    public float    m_range;
    public float    m_speed;
    public LayerMask  m_layer;
    public DamType    m_damageType;

   Vector3 m_StartPos;
    Vector3 m_TargetPos;

    public void Set(Vector3 StartPos, Vector3 targetPos, cActor actor, cActor target, LayerMask targetLayer)
    {
        m_StartPos = StartPos;
        m_TargetPos = targetPos;
        // The target is flattened to the start height, so LookAt keeps the flight horizontal.
        m_TargetPos.y = StartPos.y;

        m_actor = actor;
        m_target = target;
        m_layer = targetLayer;

        transform.position = StartPos;
        transform.LookAt(m_TargetPos);
    }
    void Update()
    {
     

        // Movement is scaled by frame time, so m_speed is a distance per second here.
        transform.position += transform.forward * Time.smoothDeltaTime * m_speed;
        // Range is measured from the start point, not along the path.
        float dist = Vector3.Distance(m_StartPos, transform.position);
        if (dist > m_range)
            GameObject.Destroy(transform.gameObject);
    }

    void OnTriggerEnter(Collider coll)
    {
        if (Telrolin.isInBitFlag(coll.gameObject.layer, (int)cActor.CreatureLayer3))
        {
            cActor _target = coll.gameObject.GetComponent<cActor>();
            // Other creatures in the path are ignored; only the exact target given to Set takes
            // damage and ends the flight.
            if (_target && _target == m_target)
            {
                float damage = cActor.GetMonsterDamage(m_actor, m_target);
                // Adds up to ±10%: a base of 20 lands between 18 and 22.
                damage += damage * UnityEngine.Random.Range(-0.1f, 0.1f);
                // Values below 1 are raised to 1, so a hit always does some damage.
                damage = Mathf.Clamp(damage, 1, damage);
                // Only ARROW and ThrowAxe keep their type; any other m_damageType is applied as
                // NORMAL.
                if (m_damageType == DamType.ARROW)
                {
                    _target.DoDamageReceiver(damage, false, DamType.ARROW, DamEffType.NORMAL, m_actor);
                }
                else if (m_damageType == DamType.ThrowAxe)
                {
                    _target.DoDamageReceiver(damage, false, DamType.ThrowAxe, DamEffType.NORMAL, m_actor);
                }
                else
                {
                    _target.DoDamageReceiver(damage, false, DamType.NORMAL, DamEffType.NORMAL, m_actor);
                }
                
                GameObject.Destroy(transform.gameObject);
            }
        }
    }

    void OnTriggerExit(Collider coll)
    {
    }

    public static void DrawArrowBody( Vector3 pos, Quaternion rot, Vector3 dir)
    {
        
        GameObject body = GameObject.Instantiate(cEffectBox.sThis.m_arrowbody) as GameObject;
        body.transform.position = pos;
        body.transform.rotation = rot;


        // The spin cap is raised so the torque below can turn the body fast.
        body.rigidbody.maxAngularVelocity = 300;
        body.rigidbody.AddRelativeTorque(-30f, 0.0f, 0.0f);
        // Adding five units of up to a unit-length dir gives a launch about 79° above horizontal,
        // pushed with 300.
        body.rigidbody.AddForce(Vector3.Normalize(dir + Vector3.up * 5) * 300f);

        // The body is removed after two seconds.
        GameObject.Destroy(body, 2);
    }
    public static void DrawAxeBody(Vector3 pos, Quaternion rot, Vector3 dir)
    {

        GameObject body = GameObject.Instantiate(cEffectBox.sThis.m_AxeBody, pos, rot) as GameObject;

        body.rigidbody.maxAngularVelocity = 200;
        body.rigidbody.AddRelativeTorque(30f, 0.0f, 0.0f);
        body.rigidbody.AddForce(Vector3.Normalize(dir + Vector3.up * 5) * 300f);

        GameObject.Destroy(body, 2);
    }
}
