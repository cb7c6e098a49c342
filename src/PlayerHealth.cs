using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the player's HP and runs status effects (poison, bleed) as damage over time.
/// </summary>
public class PlayerHealth : MonoBehaviour
{
    public enum ImpactType { None, Poision, Bleed }

    /// <summary>
    /// A status effect: inflictDamage every second for inflictDuration seconds, landing with a
    /// chance weighed by inflictRate against the player's resistance.
    /// </summary>
    [System.Serializable]
    public struct ImpactStruct
    {
        public float inflictDamage;
        public float inflictRate;
        public int inflictDuration;
        public ImpactType type;

        public ImpactStruct(float inflictDamage, float inflictRate, int inflictDuration, ImpactType type)
        {
            this.inflictDamage = inflictDamage;
            this.inflictRate = inflictRate;
            this.inflictDuration = inflictDuration;
            this.type = type;
        }
    }

    public Slider healthSlider;
    public Text healthTxt;
    private CharacterStats _characterStat;
    private Player _player;

    void Awake()
    {
        _characterStat = GetComponent<CharacterStats>();
        _player = GetComponent<Player>();
    }

    public void UpdateHp()
    {
        healthSlider.maxValue = _characterStat.maxHealth.GetValue();
        healthSlider.value = _characterStat.currentHealth;
        healthTxt.text = Mathf.CeilToInt(_characterStat.currentHealth) + "/" + Mathf.CeilToInt(_characterStat.maxHealth.GetValue());
    }

    public void Heal()
    {
        _characterStat.Heal();
        UpdateHp();
    }

    /// <summary>
    /// Starts the effect unless the player resists it.
    /// </summary>
    public void Inflict(ImpactStruct impact)
    {
        if (impact.type == ImpactType.None || impact.inflictDuration <= 0)
        {
            return;
        }
        if (_characterStat.CalculateResistChance(impact.inflictRate, impact.type))
        {
            return;
        }
        StartCoroutine(DamageOverTime(impact));
    }

    IEnumerator DamageOverTime(ImpactStruct impact)
    {
        for (int i = 0; i < impact.inflictDuration && _player.Hp > 0; i++)
        {
            yield return new WaitForSeconds(1f);
            _characterStat.TakeDamage(impact.inflictDamage, true);
            UpdateHp();
            _player.CheckDead();
        }
    }
}
