/*
 * Asset pairing a national flag id with its flag sprite and country name.
 */
using UnityEngine;

[System.Serializable]
public class NationalFlagData : ScriptableObject
{
    public NationalFlagDataSet.eId id;
    public Sprite nationalFlagSprite;
    public string nationalName;
}
