/*
 * Builds a dictionary from the inspector-filled flag entries when the asset is enabled, so lookups
 * by eId are direct.
 */
using System.Collections.Generic;
using UnityEngine;

public class NationalFlagDataSet : ScriptableObject
{
    public enum eId
    {
        Japan,
        America,
        UK,
    }

    [SerializeField] NationalFlagData[] nationalSet;

    private Dictionary<eId, NationalFlagData> dic = new Dictionary<eId, NationalFlagData>();

    void OnEnable()
    {
        foreach(var elem in nationalSet)
        {
            // A duplicate id overwrites the earlier entry, and an id with no entry throws when
            // read.
            dic[elem.id] = elem;
        }
    }

    public NationalFlagData this[eId id]
    {
        get { return dic[id]; }
    }
}
