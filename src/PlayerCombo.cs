using UnityEngine;

/// <summary>
/// Counts hits on the main target; the combo breaks after a second without one.
/// </summary>
[System.Serializable]
public class PlayerCombo
{
    public float comboTime = 1f;
    public int count { get; private set; }
    public int best { get; private set; }
    private float lastHitTime = -1f;

    public void ComboCount()
    {
        if (lastHitTime < 0 || Time.time - lastHitTime > comboTime)
        {
            count = 0;
        }
        count++;
        lastHitTime = Time.time;
        best = Mathf.Max(best, count);
    }
}
