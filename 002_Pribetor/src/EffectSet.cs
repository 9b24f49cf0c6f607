/*
 * Maps each preset's effectId to its EffectData when the asset is enabled; a later duplicate id
 * overwrites an earlier one, and a missing id throws.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class EffectSet : ScriptableObject
{
    public EffectData[] presets;
    Dictionary<int,EffectData> dic = new Dictionary<int,EffectData>();

    public void OnEnable()
    {
        foreach (var preset in presets) 
        {
            dic[preset.effectId] = preset;
        }
    }

    public EffectData this[int effectId]
    {
        get { return dic[effectId]; }
    }
}
