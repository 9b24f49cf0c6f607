/*
 * Builds a dictionary from the inspector-filled CharaData array when the asset is enabled, so
 * lookups by eId are direct.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharaDataSet : ScriptableObject
{
    public enum eId
    {
        India,
        Space,
        Ny,
        Disco,
    }

    [SerializeField] CharaData[] data;

    private Dictionary<eId, CharaData> dic = new Dictionary<eId, CharaData>();

    void OnEnable()
    {
        foreach(var elem in data)
        {
            // Assignment instead of Add: a later entry with a duplicate id replaces the earlier
            // one rather than throwing.
            dic[elem.id] = elem;
        }
    }

    public CharaData this[eId id]
    {
        get { return dic[id]; }
    }
}
