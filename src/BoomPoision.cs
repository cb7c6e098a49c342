/*
 * A poison bomb that sprays smoke for smokeSprayTime seconds. It then switches the smoke off,
 * turns the explosion object on, hides its own sprite and destroys itself 3 seconds later. The
 * explosion's ParticleDmg deals a tenth of the fight's overallPoint as poison damage, so an
 * overallPoint of 50 gives 5.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.Tools;

public class BoomPoision : MonoBehaviour
{
    public GameObject spraySmoke;
    public GameObject explodeObj;
    protected float smokeSprayTime = 2f;
    private ParticleDmg explodeParticle;

    private Rigidbody2D rb;

    void Start()
    {
        explodeObj.SetActive(false);
        StartCoroutine(StartExplode());
        explodeParticle = explodeObj.GetComponent<ParticleDmg>();
        float dmg = Singleton<FightManager>.Instance.overallPoint / 10f;
        explodeParticle.Setup(dmg, PlayerHealth.ImpactType.Poision);

    }

    IEnumerator StartExplode()
    {
        yield return new WaitForSeconds(smokeSprayTime);
        spraySmoke.SetActive(false);
        explodeObj.SetActive(true);
        GetComponent<SpriteRenderer>().enabled = false;
        yield return new WaitForSeconds(3);
        Destroy(gameObject);
    }

    /// <summary>
    /// Call this before Start runs, for example right after Instantiate, because the coroutine
    /// reads smokeSprayTime once when Start launches it; otherwise the default of 2 seconds
    /// applies.
    /// </summary>
    public void Init(float sprayTime, Vector2 velocity, bool showSprite = false)
    {
        GetComponent<SpriteRenderer>().enabled = showSprite;
        rb = GetComponent<Rigidbody2D>();
        smokeSprayTime = sprayTime;
        rb.velocity = velocity;
    }
}
