/*
 * Keeps a character's maximum health, damage, armor and poison and bleed resistances as Stat
 * values, and applies damage, healing and resist rolls to currentHealth. Initialize sets base
 * maximum health and damage from a LevelStruct and starts either at a given health or at full
 * health. The damage and healing methods keep currentHealth between 0 and the maximum.
 */
using UnityEngine;
using MoreMountains.Tools;

public class CharacterStats : MonoBehaviour
{
    [HideInInspector]
    public Stat maxHealth = new Stat(0f);
    [HideInInspector]
    public Stat damage = new Stat(0f);
    [HideInInspector]
    public Stat armor = new Stat(0f);
    [HideInInspector]
    public Stat resistPoision = new Stat(30f);
    [HideInInspector]
    public Stat resistBleed = new Stat(30f);

    public float currentHealth { get; protected set; }

    public void Initialize(LevelStruct stat, float curHp)
    {
        maxHealth.baseValue = stat.maxHealth;
        damage.baseValue = stat.damage;
        currentHealth = curHp;
    }

    public void Initialize(LevelStruct stat)
    {
        maxHealth.baseValue = stat.maxHealth;
        damage.baseValue = stat.damage;
        currentHealth = maxHealth.GetValue();
    }

    /// <summary>
    /// Returns the damage actually applied. Input of zero or less changes nothing and returns 0.
    /// Otherwise armor is subtracted unless isTrueDmg is set, and the result is raised to at least
    /// 1, so 10 damage against 12 armor still removes 1 health.
    /// </summary>
    public float TakeDamage(float damage, bool isTrueDmg = false)
    {
        if (damage <= 0)
        {
            return 0;
        }

        
        if (!isTrueDmg)
        {
            damage -= armor.GetValue();
        }
        damage = Mathf.Clamp(damage, 1, int.MaxValue);
        currentHealth -= damage;
        if (currentHealth < 0)
            currentHealth = 0;

        return damage;
    }

    public void Heal()
    {
        // Restores 30% of maximum health, capped at the maximum: with a maximum of 100 and current
        // health of 80, the result is 100.
        currentHealth += maxHealth.GetValue()*0.3f;
        currentHealth = Mathf.Clamp(currentHealth, 0, maxHealth.GetValue());
    }
    
    public float HealFull()
    {
        var hpActually = maxHealth.GetValue() - currentHealth;
        currentHealth = maxHealth.GetValue();
        return hpActually;
    }
    
    /// <summary>
    /// Returns the health actually restored. With a maximum of 100 and current health of 70, an
    /// amount of 50 restores only the missing 30, while an amount of 10 restores 10.
    /// </summary>
    public float HealAmount(float amount)
    {
        float hpMissing = maxHealth.GetValue() - currentHealth;
        var hpActually = hpMissing;
        if (amount - hpMissing >= 0)
        {
            currentHealth += hpMissing;
        }
        else
        {
            currentHealth += amount;
            hpActually = amount;
        }
        currentHealth = Mathf.Clamp(currentHealth, 0, maxHealth.GetValue());
        return hpActually;
    }

    public void RemoveHealthModifier(int modifier)
    {
        maxHealth.RemoveModifier(modifier);
        if (currentHealth > maxHealth.GetValue())
        {
            currentHealth = maxHealth.GetValue();
        }
    }

    /// <summary>
    /// Returns true when the resist side of the roll wins. The effect's weight is probEffect minus
    /// the resistance's modifiers, and the resist weight is the resistance's full value. So poison
    /// with probEffect 50 and no modifiers is resisted with chance 30/80. Other impact types get a
    /// resist weight of 0.
    /// </summary>
    public bool CalculateResistChance(float probEffect, PlayerHealth.ImpactType type)
    {
        float modifierResist = 0;
        switch (type)
        {
            case PlayerHealth.ImpactType.Poision:
                probEffect -= resistPoision.GetModifier();
                modifierResist = resistPoision.GetValue();
                break;
            case PlayerHealth.ImpactType.Bleed:
                probEffect -= resistBleed.GetModifier();
                modifierResist = resistBleed.GetValue();
                break;
        }
        float[] r = { probEffect, modifierResist };
        if (Choose(r) == 0)
            return false;
        return true;
    }

    /// <summary>
    /// Picks an index with chance in proportion to its weight by walking the running sums. It
    /// returns the last index when the random point reaches the end, which includes the case where
    /// every weight is 0.
    /// </summary>
    float Choose(float[] probs)
    {
        float total = 0;

        foreach (float elem in probs)
        {
            total += elem;
        }

        float randomPoint = Random.value * total;

        for (int i = 0; i < probs.Length; i++)
        {
            if (randomPoint < probs[i])
                return i;
            else
                randomPoint -= probs[i];
        }
        return probs.Length - 1;
    }

    public void AddModifyMaxHp(int HealthModifier)
    {
        maxHealth.AddModifier(HealthModifier);
    }
    
    /// <summary>
    /// Unlike RemoveHealthModifier, this leaves currentHealth unchanged, so it can stay above the
    /// new maximum.
    /// </summary>
    public void RemoveModifyMaxHp(int HealthModifier)
    {
        maxHealth.RemoveModifier(HealthModifier);
    }

}
