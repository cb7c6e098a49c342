/*
 * Base behaviour for enemies. It finds the player, scales health and damage from a point value,
 * flashes the mesh white when hit and fades it back to black. On death it spawns an effect,
 * destroys itself and asks the loot manager for drops. SetUpEnemy must run before Hp is read,
 * because SetUpEnemy fetches the EnemyHealth reference. Subclasses supply their reactions through
 * the virtual Hit and Dead, and the tap gesture lets the player switch its target to this enemy.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using System.Collections;
using MoreMountains.Tools;
using ZalviTix;

public class Enemy : MonoBehaviour
{

    public GameObject punchHitPrefab;
    public GameObject deadHitPrefab;
    //Food
    public float OverallRate;
    private static float FoodDropRate = 0.8f;
    public float WalkDistance = 2, StopDistance = 1;
    public float FoodConsumeRate = 1f;
    public int DropType = 1;
    protected Player target;
    protected float _speed, _distance, _direction;
    protected EnemyHealth _health;
    /// <summary>
    /// Reads through _health, which stays null until SetUpEnemy has run.
    /// </summary>
    public float Hp
    {
        get
        {
            return _health.currentHealth;
        }
    }
    public float Damage { get; protected set; }
    public float InflictDamage { get; protected set; }
    public float InflictRate { get; protected set; }
    public int InflictDuration { get; protected set; }
    public PlayerHealth.ImpactType InflictType { get; protected set; }

    public int Xp { get; protected set; }
    public int Fp { get; protected set; }
    protected bool damaged = false;
    /// <summary>
    /// Tint written to the shader's "_Black" property; white marks a fresh hit, and the tint then
    /// eases back to black.
    /// </summary>
    protected Color defaultColor = Color.black;
    protected MaterialPropertyBlock propertyBlock;
    protected MeshRenderer mesh;
    protected virtual void Start()
    {
        target = MoreMountains.Tools.Singleton<GameSettings>.Instance.player;
        propertyBlock = new MaterialPropertyBlock();
        mesh = GetComponentInChildren<MeshRenderer>();
        // Needs a TapGesture component on the same object; a tap hands this enemy to the player as
        // the new target.
        GetComponent<TouchScript.Gestures.TapGesture>().Tapped += TappedHandler;
    }

    void Update()
    {
        // PlayHittedFlashAnim sets damaged and the end of this method clears it, so a hit shows
        // pure white for one frame and then fades. At 60 fps the factor 3 * deltaTime is about
        // 0.05, so each frame moves the tint about 5% closer to black.
        if (damaged)
            defaultColor = Color.white;
        else
            defaultColor = Color.Lerp(defaultColor, Color.black, 3 * Time.deltaTime);

        propertyBlock.SetColor("_Black", defaultColor);
        mesh.SetPropertyBlock(propertyBlock);

        damaged = false;
    }
    protected virtual void PunchImpact(Collider2D collider, Vector2 offset, Vector2 direction)
    {
        var impact = Instantiate(punchHitPrefab, collider.bounds.center + (Vector3)offset, Quaternion.FromToRotation(Vector3.right, direction));
        impact.GetComponentInChildren<SpriteRenderer>().flipY = Random.Range(0, 2) == 1;
    }

    public virtual bool IsMainTarget()
    {
        if (target.target == null)
            return false;
        return target.target == this;
    }

    protected virtual void OnEnable()
    {

    }
    protected virtual void OnDisable()
    {

    }

    protected void TappedHandler(object sender, System.EventArgs e)
    {
        if (target != null)
            target.DoChangeTargetOnTouch(this);
    }


    public virtual void SetUpEnemy(float overallPoint, int xp, int fp)
    {
        // Damage is one tenth of health: OverallRate 2 and overallPoint 50 give hp 100 and damage
        // 10.
        float hp = OverallRate * overallPoint;
        float damage = OverallRate * overallPoint / 10f;
        _health = GetComponent<EnemyHealth>();
        _health.startingHealth = hp;
        _health.currentHealth = hp;
        this.Damage = damage;
        Xp = xp;
        Fp = fp;
    }


    private void Hit(float damage)
    {
        // A blow that would bring health to zero or below gets a downward velocity of (0, -12);
        // any other blow carries no velocity.
        Hit(Hp - damage <= 0 ? new Vector2(0f, -12) : Vector2.zero, damage, 0, false);
    }
    private void Hit(HitData data)
    {
        // fromSign is 1 when the hit's origin lies to the right of the impact point, otherwise -1.
        Hit(data.velocity, data.damage, data.origin.x > data.point.x ? 1 : -1);
    }

    protected virtual void Hit(Vector2 velocity, float damage, int fromSign, bool ForcePushBack = false)
    {

    }

    protected virtual void Dead(Vector2 velocity)
    {
        Instantiate(deadHitPrefab).transform.position = transform.position;
        // Destroy takes effect at the end of the frame, so transform can still be read for the
        // loot spawn below.
        GameObject.Destroy(gameObject);
        MoreMountains.Tools.Singleton<LootManager>.Instance.SpawnDropItem(Fp, DropType, transform, velocity, FoodConsumeRate);

    }

    public virtual void PlayHittedFlashAnim()
    {
        damaged = true;
    }
    private IEnumerator FlashHitted()
    {
        yield return null;
        defaultColor = Color.white;
        propertyBlock.SetColor("_Black", defaultColor);
        mesh.SetPropertyBlock(propertyBlock);


        yield return new WaitForSeconds(.25f);

        while (defaultColor != Color.black)
        {
            defaultColor = Color.Lerp(defaultColor, Color.black, 3 * Time.deltaTime);
            propertyBlock.SetColor("_Black", defaultColor);
            mesh.SetPropertyBlock(propertyBlock);
            yield return new WaitForSeconds(.02f);
        }

        yield return true;
    }
    public virtual float GetPlayerDisOnRange(float distance)
    {
        // Only the horizontal gap counts: player at x 5 and enemy at x 2 give 3, and the vertical
        // offset is ignored.
        return Mathf.Abs(target.transform.position.x - transform.position.x);
    }
    public virtual HitData GetHitData()
    {
        HitData data = new HitData(
            Damage,
            transform.position,
            InflictDamage,
            InflictRate,
            InflictDuration,
            InflictType);
        return data;
    }

    public virtual bool IsAttackCannotStop()
    {
        return false;
    }
}
