/*
 * Deals a single area hit around this object: a Setup overload sets the hit values, then Start
 * waits one frame, gathers colliders within the radius and sends a HitData to the first
 * Player-tagged collider that has a rigidbody.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using ZalviTix;


using MoreMountains.Tools;

public class ParticleDmg : MonoBehaviour
{
    private PlayerHealth.ImpactType InflictType;
    private Vector2 explosionForce = new Vector2(4, 3);
    private float dmg = 1;
    private float radius = 2;
    private float InflictRate = 70;
    private int InflictDuration = 10;

    public void Setup(Vector2 force, float damage, float rad, float inflictRate, int inflictDuration, PlayerHealth.ImpactType inflictType)
    {
        explosionForce = force;
        dmg = damage;
        radius = rad;
        InflictRate = inflictRate;
        InflictDuration = inflictDuration;
        InflictType = inflictType;
    }

    /// <summary>
    /// This overload changes only damage and type, so force stays (4, 3), radius 2, rate 70 and
    /// duration 10 unless the longer overload ran.
    /// </summary>
    public void Setup(float damage, PlayerHealth.ImpactType inflictType)
    {
        dmg = damage;
        InflictType = inflictType;
    }


    IEnumerator Start()
    {

        // Defers the overlap query by one frame, so it runs after the rest of this frame's code.
        yield return null;


        //Deal explosive damage to anything in radius.
        Collider2D[] cols = Physics2D.OverlapCircleAll(transform.position, radius);


        for (int i = 0; i < cols.Length; i++)
        {
            var col = cols[i];
            if (col.attachedRigidbody != null)
            {
                if (col.tag == "Player")
                {
                    // dirP is 1 when the player is left of this object, otherwise -1.
                    int dirP = (Singleton<FightManager>.Instance.player.transform.position.x) < transform.position.x ? 1 : -1;

                    //Send hit damage through RigidBody on Enemy/Player. This could be on a child object - its safe
                    Vector2 locationHit = new Vector2(transform.position.x - dirP, transform.position.y);
                    // The push points away from this object, e.g. force (4, 3) with the player on
                    // the left gives (-4, 3).
                    Vector2 directionfromParticles = new Vector2(-dirP * explosionForce.x, explosionForce.y);

                    HitData h = new HitData(dmg, transform.position, locationHit, directionfromParticles, dmg, InflictRate, InflictDuration, InflictType);

                    // DontRequireReceiver keeps Unity from raising an error when the rigidbody's
                    // object has no Hit method.
                    col.attachedRigidbody.SendMessage("Hit", h, SendMessageOptions.DontRequireReceiver);

                    // Stops after the first match, so a player with several overlapping colliders
                    // is hit once.
                    break;

                }
            }
        }
        yield return true;

    }
}
