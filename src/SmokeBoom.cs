/*
 * A self-propelled bomb. It launches along its facing at initialSpeed, then switches on thrust,
 * which pushes along transform.right on each physics step and turns the graphics toward the
 * velocity. Its first collision explodes it just once. The explosion sends a Hit message carrying
 * HitData to each non-trigger collider in targetMask within radius, spawns the impact effect,
 * plays a sound and destroys the bomb.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZalviTix;
using MoreMountains.Tools;

public class SmokeBoom : MonoBehaviour
{

    public Transform graphics;
    public float radius = 1.5f, initialSpeed, thrusterForce, impactForce = 20;
    public LayerMask targetMask;
    public GameObject impactPrefab;
    public float damage;
    public Thruster thruster;

    Rigidbody2D rb;
    bool thrustActive = false;
    bool exploded = false;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        rb.velocity = transform.right * initialSpeed;
        StartCoroutine(Activate(0));
    }

    /// <summary>
    /// Call this before Start, because Start reads initialSpeed to set the launch velocity.
    /// </summary>
    public void Setup(float sp, float tf, float dmg, float r, float imF)
    {
        initialSpeed = sp;
        thrusterForce = tf;
        damage = dmg;
        radius = r;
        impactForce = imF;
    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, radius);
    }
    void OnCollisionEnter2D(Collision2D collision)
    {
        bool impacted = false;
        foreach (var c in collision.contacts)
        {
            // Tests the contact's layer against the mask: layer 8 becomes bit 256, and that bit
            // must be set in targetMask.
            if (((1 << c.collider.gameObject.layer) & targetMask) > 0)
            {
                Impact(c.point);
                impacted = true;
                break;
                
            }
        }
        if(!impacted)
            Impact(transform.position);
    }

    IEnumerator Activate(float delay)
    {
        yield return new WaitForSeconds(delay);
        thrustActive = true;
        thruster.goalThrust = 1;
        // Keeps the current speed but points the velocity along the bomb's facing.
        rb.velocity = transform.right * rb.velocity.magnitude;
    }

    void FixedUpdate()
    {
        if (thrustActive)
            rb.AddForce(transform.right * thrusterForce * Time.deltaTime);
        if (thrustActive)
        {
            if (rb.velocity.magnitude > 0.0f)
                graphics.rotation = Quaternion.Slerp(graphics.rotation, Quaternion.FromToRotation(Vector3.right, rb.velocity), Time.deltaTime * 10);
        }
    }

    void Impact(Vector2 point)
    {
        // Destroy waits for the end of the frame, so a second contact in the same step must not
        // explode the bomb again.
        if (exploded)
            return;
        exploded = true;
        Collider2D[] hits = Physics2D.OverlapCircleAll(point, radius, targetMask);
        foreach (Collider2D c in hits)
        {
            if (c.isTrigger)
                continue;
            if (c.attachedRigidbody != null)
            {
                // origin sits one unit behind the point, so velocity equals transform.right.
                // Facing right with impactForce 20, the knockback is (20, 5).
                var origin = point - (Vector2)transform.right;
                var velocity = point - origin;
                // A rigidbody with several colliders in range gets one message per collider.
                c.attachedRigidbody.SendMessage("Hit", new ZalviTix.HitData(damage, origin, point, velocity * impactForce + new Vector2(0f,5f)), SendMessageOptions.DontRequireReceiver);
            }
        }
        Instantiate(impactPrefab, point, transform.rotation);
        SoundPalette.PlaySound("Monster/smokeboom", 1.0f, 1.0f, transform.position);
        Destroy(gameObject);
    }

}
