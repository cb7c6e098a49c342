/*
 * Describes one hit, such as the one SmokeBoom sends with the Hit message: damage, origin, contact
 * point, knockback velocity, an optional tag and an inflicted status effect. Every constructor
 * sets every field. An unused effect becomes ImpactStruct(0, 0, 0, None) and an unused tag becomes
 * an empty string. The origin-only effect constructor leaves point and velocity at zero.
 */
using UnityEngine;

namespace ZalviTix
{
    /// <summary>
    /// As a struct, HitData is copied when assigned or passed, so a receiver that changes its
    /// fields does not change the sender's value.
    /// </summary>
    public struct HitData
    {
        public float damage;
        public Vector2 origin;
        public Vector2 point;
        public Vector2 velocity;
        public string tag;
        public PlayerHealth.ImpactStruct inflict;

        public HitData(float damage, Vector2 origin, Vector2 point, Vector2 velocity)
        {
            this.damage = damage;
            this.origin = origin;
            this.point = point;
            this.velocity = velocity;
            this.inflict = new PlayerHealth.ImpactStruct(0, 0, 0, PlayerHealth.ImpactType.None);
            this.tag = string.Empty;
        }

        public HitData(float damage, Vector2 origin, Vector2 point, Vector2 velocity, string tag)
        {
            this.damage = damage;
            this.origin = origin;
            this.point = point;
            this.velocity = velocity;
            this.inflict = new PlayerHealth.ImpactStruct(0, 0, 0, PlayerHealth.ImpactType.None);
            this.tag = tag;
        }

        public HitData(float damage,Vector2 origin, float inflictDamage, float inflictRate, int inflictDuration, PlayerHealth.ImpactType inflictType)
        {
            this.damage = damage;
            this.origin = origin;
            this.point = Vector2.zero;
            this.velocity = Vector2.zero;
            this.inflict = new PlayerHealth.ImpactStruct(inflictDamage, inflictRate, inflictDuration, inflictType);
            this.tag = string.Empty;
        }

        public HitData(float damage, Vector2 origin, Vector2 point, Vector2 velocity, float inflictDamage, float inflictRate, int inflictDuration, PlayerHealth.ImpactType inflictType)
        {
            this.damage = damage;
            this.origin = origin;
            this.point = point;
            this.velocity = velocity;
            this.inflict = new PlayerHealth.ImpactStruct(inflictDamage, inflictRate, inflictDuration, inflictType);
            this.tag = string.Empty;
        }
    }
}
