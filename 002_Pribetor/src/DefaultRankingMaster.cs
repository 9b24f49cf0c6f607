/*
 * Holds the default ranking rows as a ScriptableObject list. After Unity deserializes the asset,
 * each row's Time string is turned into a TimeSpan, since the serializer stores the string but not
 * the TimeSpan. Rows can also be appended one at a time through ImportCsv.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DefaultRankingMaster: ScriptableObject,ISerializationCallbackReceiver
{
    [Serializable]
    public class DefultRankingData
    {
        public int PackageId;
        public PlayerData.eGameMode GameMode;
        public PlayerData.eGameLevel GameLevel;
        public int Score;
        public int Clear;
        public int Round;
        public string Time;
        public TimeSpan Timespan;

        public string PlayerName;

        public int AvatarId;

        public int SkinId;

        public DefultRankingData(int _PackageId, PlayerData.eGameMode _GameMode, PlayerData.eGameLevel _GameLevel, int _Score, int _Clear, int _Round, string _Time, string _PlayerName, int _AvatarId, int _SkindId)
        {
            PackageId = _PackageId;
            GameMode = _GameMode;
            GameLevel = _GameLevel;
            Score = _Score;
            Clear = _Clear;
            Round = _Round;
            Time = _Time;
            PlayerName = _PlayerName;
            AvatarId = _AvatarId;
            SkinId = _SkindId;
        }
    }

    [SerializeField]
    List<DefultRankingData> defultRankingDataList = new List<DefultRankingData>();

    public List<DefultRankingData> DefultRankingDataList { get { return defultRankingDataList; } }

    public void OnBeforeSerialize() { }
    public void OnAfterDeserialize()
    {
        foreach (var data in DefultRankingDataList)
        {
            // TimeSpan.Parse reads forms such as "00:01:30" (90 seconds); a string it cannot parse
            // throws and stops the loop for the remaining rows.
            data.Timespan = TimeSpan.Parse( data.Time);
        }
    }

    public void ImportCsv(DefultRankingData data)
    {
        // The constructor does not fill Timespan, so rows added here keep TimeSpan.Zero until the
        // asset is deserialized again.
        defultRankingDataList.Add(data);
    }
}
