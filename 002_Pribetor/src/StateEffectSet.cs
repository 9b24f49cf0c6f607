/*
 * Inspector list of state effects, looked up by eStateEffectId through a dictionary built in
 * OnEnable; a later entry with the same id overwrites an earlier one, and a missing id throws
 * KeyNotFoundException.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class StateEffect
{
    public StateEffectSet.eStateEffectId id;
    public GameObject effectObject;
}

[System.Serializable]
public class StateEffectSet : ScriptableObject
{
    public StateEffect[] stateEffectSet;
    public Dictionary<eStateEffectId,StateEffect> dic = new Dictionary<eStateEffectId,StateEffect>();

    public enum eStateEffectId
    {
        Start = 0,
        GameClear,
        GameOver
    }

    public void OnEnable()
    {
        foreach (StateEffect effect in stateEffectSet) 
        {
            dic[effect.id] = effect;
        }
    }

    public StateEffect this[eStateEffectId id]
    {
        get { return dic[id]; }
    }
}
