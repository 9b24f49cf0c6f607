/*
 * Static lookups into the single CharaDataSet asset assigned in the inspector, reached through the
 * singleton Instance. Each getter indexes that set by eId and returns either the whole CharaData
 * or one of its fields.
 */
using UnityEngine;

public class CharaDataManager : SingletonMonoBehaviour<CharaDataManager>
{
    [SerializeField] CharaDataSet charaDataSet;

    public static CharaData GetCharaData(CharaDataSet.eId id)
    {
        // The set's indexer reads a Dictionary directly, so an id with no entry throws
        // KeyNotFoundException.
        return Instance.charaDataSet[id];
    }

    public static string GetCharaName(CharaDataSet.eId id)
    {
        return Instance.charaDataSet[id].name;
    }

    public static GameObject GetCharaSpainObject(CharaDataSet.eId id)
    {
        return Instance.charaDataSet[id].spainDataObject;
    }

    public static string GetCharaHome(CharaDataSet.eId id)
    {
        return Instance.charaDataSet[id].homeName;
    }

    public static string GetCharaDetail(CharaDataSet.eId id)
    {
        return Instance.charaDataSet[id].detail;
    }
}
