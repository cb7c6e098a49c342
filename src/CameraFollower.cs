/*
 * Moves the camera each frame toward a clamped goal point derived from a target's position plus an
 * offset and some of its velocity. Static methods reach the single active follower through the
 * instance that OnEnable stores, so they need one enabled follower. FocusSecondTarget runs a timed
 * coroutine that moves the goal to another transform while UI controls are faded, then clears that
 * transform.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraFollower : MonoBehaviour
{
    private static Transform secondTarget;
    protected bool isFocusSecondTarget;
    /// <summary>
    /// Assigned in OnEnable; every static method dereferences it.
    /// </summary>
    private static CameraFollower instance;

    public Transform target;

    public Vector3 min;
    public Vector3 max;
    public Vector3 offset_1;
    
    public Vector3 offset_2;

    public Vector3 focusOffset;

    public Vector3 rigidbodyFactor;
    public float speed = 10f;
    
    private Rigidbody2D rb;

    protected MasterController playerController;

    static public void SetBackgroundColor(Color c)
    {
        instance.GetComponent<Camera>().backgroundColor = c;
    }

    static public void SetSecondTarget(Transform t)
    {
        secondTarget = t;
    }

    static public void SetMaxX(float x)
    {
        instance.max.x = x;
    }

    static public float GetMaxX()
    {
        return instance.max.x;
    }

    static public void SetSpeed(float sp)
    {
        instance.speed = sp;
    }

    static public void RemoveSecondTarget()
    {
        // A second target set by FocusSecondTarget stays until its coroutine ends.
        if (!instance.isFocusSecondTarget)
        {
            secondTarget = null;
        }
    }

    static public Coroutine FocusSecondTarget(Transform t, float duration)
    {
        secondTarget = t;
        return instance.StartCoroutine(instance.FocusOnSecondTarget(duration));
    }

    static public bool Onfocusing()
    {
        return instance.isFocusSecondTarget;
    }

    private void OnEnable()
    {
        instance = this;
    }

    void Start()
    {
        playerController = GameSettings.Instance.player.GetComponent<MasterController>();
    }

    Vector3 GetGoalPosition(Transform t)
    {
        // The left bound is recomputed on every call, so it tracks the wall and overrides any
        // stored min.x.
        min.x = InvisibleWall.instance.transform.position.x + 11f;

        // The offset is picked as follows: offset_1 with no second target, offset_2 when one is
        // set, and focusOffset while focusing on it.
        Vector3 offset = offset_1;

        if (secondTarget != null)
        {
            if(isFocusSecondTarget)
            {
                offset = focusOffset;
            }
            else
            {
                offset = offset_2;
            }
        }

        Vector3 result = t.position + offset;

        if (t.GetComponent<Rigidbody2D>())
        {
            Vector3 v = t.GetComponent<Rigidbody2D>().velocity;
            v.x *= rigidbodyFactor.x;
            v.y *= rigidbodyFactor.y;
            result += v;
        }

        result.x = Mathf.Clamp(result.x, min.x, max.x);
        result.y = Mathf.Clamp(result.y, min.y, max.y);
        result.z = Mathf.Clamp(result.z, min.z, max.z);

        return result;
    }
    // Update is called once per frame
    void LateUpdate()
    {

        if (target == null)
        {
            return;
        }

        Vector3 goal = Vector3.zero;

        goal += GetGoalPosition(target);

        Vector3 goalPos = target.position;

        if (secondTarget != null && isFocusSecondTarget)
        {
            goal = GetGoalPosition(secondTarget);
            goalPos = secondTarget.position;
        }

        goal.x = Mathf.Clamp(goal.x, min.x, max.x);
        goal.y = Mathf.Clamp(goal.y, min.y, max.y);
        goal.z = Mathf.Clamp(goal.z, min.z, max.z);

        Vector2 dir = goalPos - transform.position;
        // This scales dir to length 2, e.g. (3,4) becomes (1.2,1.6), giving speed 2.2.
        dir = 2f * (1f / dir.magnitude * dir);

        // The speed is set here every frame, replacing any value from SetSpeed.
        speed = Mathf.Clamp(1 + Mathf.Abs(dir.x), 1f, 3f);

        // The Lerp factor speed times deltaTime closes that fraction of the remaining distance
        // each frame.
        transform.position = Vector3.Lerp(transform.position, goal, speed * Time.deltaTime);
    }


    IEnumerator FocusOnSecondTarget(float time)
    {
        isFocusSecondTarget = true;
        GameSettings.Instance.FadeUIControl(0f);
        yield return new WaitForSeconds(time);
        isFocusSecondTarget = false;
        // Clearing here ends the focus and returns the offset to offset_1.
        secondTarget = null;
        GameSettings.Instance.FadeUIControl(1f);
        yield return true;
    }
}
