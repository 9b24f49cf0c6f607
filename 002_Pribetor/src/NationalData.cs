/*
 * Static accessors reading a flag sprite and country name from a NationalFlagDataSet. The set is
 * loaded from Resources once, by the static field initializer, before the class is first used.
 */
using UnityEngine;

public class NationalData
{
    static NationalFlagDataSet nationalflagSet = Resources.Load<NationalFlagDataSet>("Game/NationalFlagData/NationalFlagDataSet");

    public static Sprite GetNationalFlagSprite(NationalFlagDataSet.eId id)
    {
        return nationalflagSet[id].nationalFlagSprite;
    }

    public static string GetNationalName(NationalFlagDataSet.eId id)
    {
        return nationalflagSet[id].nationalName;
    }
}
