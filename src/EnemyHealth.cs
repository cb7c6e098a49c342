/*
 * Holds an enemy's health and drives the single enemy health bar owned by the fight manager. While
 * this enemy is the player's main target, it repositions and refills that bar every frame. The
 * first drop to zero hides the bar.
 */
using UnityEngine;

public class EnemyHealth : MonoBehaviour
{
    public Transform hpPosition;
    [HideInInspector]
    public float startingHealth;
	[HideInInspector]
    public float currentHealth;
    bool isDead;
    private UnityEngine.UI.Slider healthSlider;
    private bool isShowHp;
    private Enemy enemyInput;

    private void Start() {
        healthSlider = MoreMountains.Tools.Singleton<FightManager>.Instance.EnemyHealthBar;
        enemyInput = GetComponent<Enemy>();
    }

    public void ActiveHP(){
        healthSlider.transform.parent.transform.position = hpPosition.position;
        healthSlider.maxValue = startingHealth;
        healthSlider.value = currentHealth;
        healthSlider.gameObject.SetActive(true);
    }

    private void Update() {
        if (enemyInput.IsMainTarget()){
            ActiveHP();
        }
    }

    public void TakeDamage(float amount)
    {
        currentHealth -= amount;
        enemyInput.PlayHittedFlashAnim();
        // isDead stops the hiding from repeating; currentHealth can still fall further below zero
        // on later hits.
        if (currentHealth <= 0 && !isDead){
            Death();

        }
    }

    void Death()
    {
        isDead = true;
        healthSlider.gameObject.SetActive(false);
    }
}
