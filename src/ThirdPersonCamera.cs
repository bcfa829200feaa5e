using UnityEngine;
using System.Collections;

/// <summary>
/// The game camera: follows an actor from behind and above, and plays the camera effects the game
/// asks for (shakes, zooms, moves to a point of interest and back).
/// </summary>
public class ThirdPersonCamera : MonoBehaviour
{
    public static ThirdPersonCamera sThis;

    public cActor follow;
    public float distance = 10f;
    public float height = 8f;
    public float addDistance = 0f;
    public float followSpeed = 8f;
    public float shakeUpDown_sec = 0.3f;
    public float shakeRight_sec = 0.3f;
    // Moves of the camera events; each is read over one event's time (0..1 -> 0..1).
    public AnimationCurve[] m_curves;
    public float eventTime = 1.5f;

    // Set while an event holds the camera's focus instead of the followed actor.
    bool isEvent = false;
    Vector3 eventFocus;
    float zoomOffset = 0f;
    Vector3 shakeOffset = Vector3.zero;

    void Awake()
    {
        sThis = this;
    }

    void LateUpdate()
    {
        Vector3 focus;
        if (isEvent) focus = eventFocus;
        else if (follow) focus = follow.transform.position;
        else return;

        Quaternion rot = Quaternion.Euler(Mathf.Atan2(height, distance) * Mathf.Rad2Deg, 0f, 0f);
        float dist = Mathf.Max(0.5f, Mathf.Sqrt(distance * distance + height * height) + addDistance - zoomOffset);
        Vector3 target = focus - rot * Vector3.forward * dist;
        transform.position = Vector3.Lerp(transform.position, target, isEvent ? 1f : Mathf.Clamp01(followSpeed * Time.deltaTime)) + shakeOffset;
        transform.rotation = rot;
    }

    float Eval(AnimationCurve curve, float t)
    {
        return curve != null ? curve.Evaluate(t) : t;
    }

    /// <summary> Shakes up and down count times over sec seconds, dying away; amount is in
    /// hundredths of a unit. </summary>
    public void shakeUpDown(float sec, int count, int amount)
    {
        StartCoroutine(Shake(Vector3.up, sec, count, amount));
    }

    /// <summary> Shakes left and right, as shakeUpDown. </summary>
    public void shakeRight(float sec, int count, int amount)
    {
        StartCoroutine(Shake(Vector3.right, sec, count, amount));
    }

    IEnumerator Shake(Vector3 axis, float sec, int count, int amount)
    {
        float t = 0f;
        while (t < sec)
        {
            float k = t / sec;
            shakeOffset = transform.rotation * axis * (Mathf.Sin(k * count * 2f * Mathf.PI) * amount * 0.01f * (1f - k));
            t += Time.deltaTime;
            yield return null;
        }
        shakeOffset = Vector3.zero;
    }

    /// <summary> Zooms in by val units and back out over dt seconds. </summary>
    public void zoom(float dt, int val)
    {
        StartCoroutine(Zoom(dt, val, 0f));
    }

    IEnumerator Zoom(float dt, int val, float hold)
    {
        float t = 0f;
        while (t < dt)
        {
            zoomOffset = val * Mathf.Sin(t / dt * Mathf.PI * 0.5f);
            t += Time.deltaTime;
            yield return null;
        }
        zoomOffset = val;
        if (hold > 0f) yield return new WaitForSeconds(hold);
        t = 0f;
        while (t < dt)
        {
            zoomOffset = val * Mathf.Cos(t / dt * Mathf.PI * 0.5f);
            t += Time.deltaTime;
            yield return null;
        }
        zoomOffset = 0f;
    }

    /// <summary> Looks at target, zooming in by val over dt seconds; holds for hold seconds, then
    /// zooms back out and returns to the followed actor. </summary>
    public void zoom_target(float dt, int val, cActor target, float hold)
    {
        StartCoroutine(ZoomTarget(dt, val, target, hold));
    }

    IEnumerator ZoomTarget(float dt, int val, cActor target, float hold)
    {
        if (target) { isEvent = true; eventFocus = target.transform.position; }
        yield return Zoom(dt, val, hold);
        isEvent = false;
    }

    /// <summary> Moves the focus from the actor to pos along curve, keeps it there and calls
    /// onFinish. </summary>
    public void to_pos(cActor from, Vector3 pos, AnimationCurve curve, System.Action onFinish)
    {
        StartCoroutine(MoveFocus(from ? from.transform.position : eventFocus, pos, curve, onFinish));
    }

    /// <summary> Moves the focus from the point back to the actor along curve, follows that actor
    /// again and calls onFinish. </summary>
    public void to_actor(Vector3 from, cActor to, AnimationCurve curve, System.Action onFinish)
    {
        StartCoroutine(MoveBack(from, to, curve, onFinish));
    }

    IEnumerator MoveFocus(Vector3 from, Vector3 to, AnimationCurve curve, System.Action onFinish)
    {
        isEvent = true;
        float t = 0f;
        while (t < eventTime)
        {
            eventFocus = Vector3.Lerp(from, to, Eval(curve, t / eventTime));
            t += Time.deltaTime;
            yield return null;
        }
        eventFocus = to;
        if (onFinish != null) onFinish();
    }

    IEnumerator MoveBack(Vector3 from, cActor to, AnimationCurve curve, System.Action onFinish)
    {
        yield return MoveFocus(from, to ? to.transform.position : from, curve, null);
        if (to) follow = to;
        isEvent = false;
        if (onFinish != null) onFinish();
    }

    /// <summary> A boss's entrance: looks at its landing point look, then back at the followed
    /// actor. </summary>
    public void boss_camera_event(cActor boss, Vector3 look)
    {
        StartCoroutine(BossEvent(look));
    }

    IEnumerator BossEvent(Vector3 look)
    {
        AnimationCurve curve = (m_curves != null && m_curves.Length > 3) ? m_curves[3] : null;
        Vector3 start = follow ? follow.transform.position : look;
        yield return MoveFocus(start, look, curve, null);
        yield return new WaitForSeconds(eventTime);
        yield return MoveBack(look, follow, curve, null);
    }
}
