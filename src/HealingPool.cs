using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The healing pool building: its level sets how much HP it holds.
/// </summary>
public class HealingPool : MonoBehaviour
{
    public static int[] Capacity = { 250, 500, 750, 1000, 1250, 1500 };
    public Text levelTxt;
    public Text capacityTxt;
    public int level { get; protected set; }

    public void SetLevel(int lv)
    {
        level = lv;
        levelTxt.text = "Lv." + lv;
        capacityTxt.text = Capacity[Mathf.Clamp(lv, 0, Capacity.Length - 1)] + " Hp";
    }

    public void LevelUp(int lv)
    {
        SetLevel(lv);
    }
}
