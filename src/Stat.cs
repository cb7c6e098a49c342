/*
 * A numeric stat whose value is baseValue plus the sum of a list of additive modifiers; a base of
 * 30 with modifiers 10 and -5 gives 35.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Stat
{
	public float baseValue;
	List<float> modifiers = new List<float>();
	
	public Stat(float value){
		baseValue = value;
	}

	public float GetValue(){
		float finalValue = baseValue;
		modifiers.ForEach(x => finalValue += x);
		return finalValue;
	}
    
    public float GetModifier()
    {
        float modifierValue = 0;
        modifiers.ForEach(x => modifierValue += x);
        return modifierValue;
    }
    
    public void AddModifier(float modifier)
	{
		// Zero is never stored or removed. Duplicate values are kept, and RemoveModifier takes out
		// only one matching entry.
		if(modifier != 0)
			modifiers.Add(modifier);
	}

    public void RemoveModifier(float modifier)
    {
        if (modifier != 0)
            modifiers.Remove(modifier);
    }
}
