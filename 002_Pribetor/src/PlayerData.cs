/*
 * Holds the single in-memory Player record and exposes static getters and setters over it.
 * Initialize must run first: it loads the saved file or, when there is none, creates a default
 * Player and saves it. Most other members use player without a null check. Each change goes
 * through a Player method that skips unchanged values and otherwise writes the whole record
 * through Save, which writes the local file and hands the same data to cloud storage.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using Pribetor.CloudOnce;

public static class PlayerData {
    public enum eRecordingType {
        Off,
        On,
        FullOn,
    }
    
    /// <summary>
    /// Explicit values start at 1, so the default value 0 matches no member; eGameLevel follows the
    /// same rule.
    /// </summary>
    public enum eGameMode {
        ALBUM = 1,
        TIME_ATTACK = 2,
        SINGLE_SKIN = 3,
        TRIAL = 4,
    }

    public enum eGameLevel {
        EASY = 1,
        NORMAL = 2,
        HARD = 3,
        ENDLESS = 4,
        EXPERT = 5,
    }

	/* ---------------------------------------------
	 * variable 
	 */
    // プレイヤーデータ本体
	private static Player player = null;

	/* ---------------------------------------------
	 * 作成・呼び出し 
	 */
    // プレイヤーデータ本体の初期化処理
    public static bool Initialize()
    {
        // A null result, which includes the missing-file case, is replaced by a default record
        // below.
        player = Player.Load();

        if (player == null)
        {
            player = new Player();

            // Returns false only when the first save of a new record fails; the new record stays
            // in player either way, so the getters still work.
            if (!player.Save())
            {
                return false;
            }
        }

        return true;
    }

	/* ---------------------------------------------
	 * 外部提供処理 
	 */
    // プレイヤー名
    public static string GetPlayerName()
    {
        return player.PlayerName;
    }
	
    public static void ChangePlayerName(string name)
    {
        // Like the other static Change wrappers, this drops the Player method's bool, which is
        // false both for an unchanged value and for a failed save.
        player.ChangePlayerName(name);
    }

    // 選択しているアバターのID
    public static int GetSelectAvatarId()
    {
        return player.SelectAvatarId;
    }

    public static void ChangeSelectAvatarId(int avatarId)
    {
        player.ChangeSelectAvatarId(avatarId);
    }

    // プレイヤー情報
    public static bool RegisterPlayer(string name)
    {
        // Returns false before Initialize has set a record.
        if (player == null)
        {
            return false;
        }

        // Player.RegisterPlayer refuses an already registered player and saves the name;
        // registered is set only afterwards, so that save writes it as false and the flag reaches
        // disk with the save at the end.
        if (player.RegisterPlayer(name))
        {
            player.registered = true;

            var avatarMaster = AvatarManager.GetAvatarMaster();
            // Returning here leaves registered true in memory while the file still holds it as
            // false.
            if (avatarMaster == null)
            {
                return false;
            }

            // Gives the two starting avatars, ids 1 and 2, at each one's MinLevel with 0
            // experience and marked new; each RegisterAvatar call also saves on its own.
            player.RegisterAvatar(1, avatarMaster.GetAvatar(1).MinLevel, 0, true);
            player.RegisterAvatar(2, avatarMaster.GetAvatar(2).MinLevel, 0, true);

            // This final save writes registered as true together with both avatars.
            player.Save();
            return true;
        }

	    return false;
    }

    public static bool RegisterAvatar(int avatarId, int level, int exp, bool isNew)
    {
        return player.RegisterAvatar(avatarId, level, exp, isNew);
    }
    
    public static bool IsPlayerRegistered() {
        return player.registered;
    }

    public static AvatarStatus GetAvatarStatus(int avatarId) {
        AvatarStatus avatarStatus = null;

        // Linear scan returning the first entry with this id, or null when the player owns no such
        // avatar.
        foreach (var data in player.avatarInfo) {
            if (data.AvatarId == avatarId) {
                avatarStatus = data;
                break;
            }
        }

        return avatarStatus;
    }
    
    // レコーディング
    public static eRecordingType GetRecordingType() {

        // Unlike most getters this accepts a missing record and reports Off.
        if(player == null) {
            return eRecordingType.Off;
        }

        return player.RecordingType;
    }

    public static void ChangeRecordingType(eRecordingType type) {
        player.ChangeRecordingType(type);
    }

    // プッシュ通知
    public static bool GetIsPushNotificationEnabled() {
        return player.IsPushNotificationEnabled;
    }

    public static bool GetIsActiveCloudSave() {
        return player.IsActiveCloudSave;
    }

    public static void ChangeIsPushNotificationEnabled(bool isPushNotificationEnabled) {
        player.ChangeIsPushNotificationEnabled(isPushNotificationEnabled);
    }

    public static void ChangeIsActiveCloudSave(bool isActiveCloudSave) {
        player.ChangeIsActiveCloudSave(isActiveCloudSave);
    }

    // オフラインコンティニュー回数
    public static int GetOfflineNum()
    {
        return player.OfflineNum;
    }

	public static void ChangeOfflineNum(int offlineNum)
    {
        player.ChangeOfflineNum(offlineNum);
    }

    // チュートリアル welcome1
    public static bool GetTutorialWelcome1()
    {
        return player.IsTutorialWelcome1;
    }

    public static void ChangeTutorialWelcome1(bool isTutorialWelcome1)
    {
        player.ChangeTutorialWelcome1(isTutorialWelcome1);
    }

    // チュートリアル welcome2
    public static bool GetTutorialWelcome2()
    {
        return player.IsTutorialWelcome2;
    }

    public static void ChangeTutorialWelcome2(bool isTutorialWelcome2)
    {
        player.ChangeTutorialWelcome2(isTutorialWelcome2);
    }

    // チュートリアル welcome3
    public static bool GetTutorialWelcome3()
    {
        return player.IsTutorialWelcome3;
    }

    public static void ChangeTutorialWelcome3(bool isTutorialWelcome3)
    {
        player.ChangeTutorialWelcome3(isTutorialWelcome3);
    }
    
    // チュートリアル In game ポップアップ
    public static bool GetTutorialInGamePopup()
    {
        return player.IsTutorialInGamePopup;
    }

    public static void ChangeTutorialInGamePopup(bool isTutorialInGamePopup)
    {
        player.ChangeTutorialInGamePopup(isTutorialInGamePopup);
    }

    /* ---------------------------------------------
	 * 共通処理 
	 */
    /**
     * プレイヤーの文字列情報を取得
     * <return> プレイヤーの文字列情報 </return>
     */
    public static String ToStringPlayer()
    {
        // For example, an unregistered record named X gives "PlayerName:X Registered:none".
        return "PlayerName:" + player.PlayerName + " Registered:" + (player.registered ? "registered" : "none");
    }

    /// <summary>
    /// Serializable record written whole by Save. Every Change method follows one pattern: an
    /// unchanged value returns false with no write, otherwise the value is assigned and the Save
    /// result returned.
    /// </summary>
    [Serializable]
    public class Player {
        public bool registered = false;
        public List<int> havePackageList = new List<int>();
        // アバター 
        public List<AvatarStatus> avatarInfo = new List<AvatarStatus>();
        // チュートリアル项目（后添加）
        [OptionalField]
        public bool IsTutorialWelcome1;
        /// <summary>
        /// OptionalField on the four tutorial flags lets a serializer that honours the attribute
        /// read data lacking them.
        /// </summary>
        [OptionalField]
        public bool IsTutorialWelcome2;
        [OptionalField]
        public bool IsTutorialWelcome3;
        [OptionalField]
        public bool IsTutorialInGamePopup;

        /// <summary>
        /// Defaults for a new player: unregistered, empty name, avatar 1 selected, recording off,
        /// push notifications on, cloud save off, offline count 0 and every tutorial flag false.
        /// </summary>
        public Player() {
            registered = false;
            havePackageList = new List<int>();
            avatarInfo = new List<AvatarStatus>();

            PlayerName = string.Empty;
            SelectAvatarId = 1;
            RecordingType = eRecordingType.Off;
            IsPushNotificationEnabled = true;
            IsActiveCloudSave = false;
            OfflineNum = 0;
            IsTutorialWelcome1 = false;
            IsTutorialWelcome2 = false;
            IsTutorialWelcome3 = false;
            IsTutorialInGamePopup = false;
        }

		#region player setting
        public string PlayerName {
            get; private set;
        }

        public int SelectAvatarId {
            get; private set;
        }

        public eRecordingType RecordingType {
            get; private set;
        }

        public bool IsPushNotificationEnabled {
            get; private set;
        }

        public bool IsActiveCloudSave {
            get; private set;
        }

        public int OfflineNum {
            get; private set;
        }

		public bool RegisterPlayer(string name)
        {
            // A registered player keeps the first name; later renaming goes through
            // ChangePlayerName.
            if (registered)
            {
                return false;
            }

            PlayerName = name;

            return Save();
        }
        
        public bool ChangePlayerName(string name)
        {
            // An unchanged name returns false without writing, the same result a failed save
            // gives.
            if (PlayerName == name)
            {
                return false;
            }

            PlayerName = name;

            return Save();
        }

        public bool ChangeSelectAvatarId(int avatarId)
        {
            if(SelectAvatarId == avatarId)
            {
                return false;
            }

            SelectAvatarId = avatarId;

            return Save();
        }

        public bool RegisterAvatar(int avatarId, int level, int exp, bool isNew)
        {
            // Keyed by AvatarId: a new id adds an entry and sends a "UT_Own_Avatar" event, for
            // example "Avatar_3" for id 3; a known id has level, exp and the new flag overwritten
            // with no event. Both paths end in Save.
            var dat = avatarInfo.Find(a => a.AvatarId == avatarId);
            if(dat == null)
            {
                dat        = new AvatarStatus();
                dat.AvatarId = avatarId;
                dat.Level    = level;
                dat.Exp      = exp;
                dat.IsNew    = isNew;

                avatarInfo.Add(dat);

                TotalAnalytics.CustomEvent("UT_Own_Avatar", "avatar", ("Avatar_" + avatarId), TotalAnalytics.eType.Unity);
            }
            else
            {
                dat.Level = level;
                dat.Exp   = exp;     
                dat.IsNew = isNew;
            }

            return Save();
        }
        #endregion

        #region recording
        public bool ChangeRecordingType(eRecordingType type) {

            if (RecordingType == type) {
                return false;
            }

            RecordingType = type;

            return Save();
        }
        #endregion

        #region push notification
        public bool ChangeIsPushNotificationEnabled(bool isPushNotificationEnabled) {

            if (IsPushNotificationEnabled == isPushNotificationEnabled) {
                return false;
            }

            IsPushNotificationEnabled = isPushNotificationEnabled;

            return Save();
        }
        #endregion

        #region cloud save
        public bool ChangeIsActiveCloudSave(bool isActiveCloudSave) {

            if (IsActiveCloudSave == isActiveCloudSave) {
                return false;
            }

            IsActiveCloudSave = isActiveCloudSave;

            return Save();
        }
        #endregion
        #region offlinecontinue
        public bool ChangeOfflineNum(int offlineNum)
        {
            if (OfflineNum == offlineNum)
            {
                return false;
            }

            OfflineNum = offlineNum;

            return Save();
        }
        #endregion

        #region tutorial
        public bool ChangeTutorialWelcome1(bool isTutorialWelcome1)
        {
            if (IsTutorialWelcome1 == isTutorialWelcome1)
            {
                return false;
            }

            IsTutorialWelcome1 = isTutorialWelcome1;

            return Save();
        }

        public bool ChangeTutorialWelcome2(bool isTutorialWelcome2)
        {
            if (IsTutorialWelcome2 == isTutorialWelcome2)
            {
                return false;
            }

            IsTutorialWelcome2 = isTutorialWelcome2;

            return Save();
        }

        public bool ChangeTutorialWelcome3(bool isTutorialWelcome3)
        {
            if (IsTutorialWelcome3 == isTutorialWelcome3)
            {
                return false;
            }

            IsTutorialWelcome3 = isTutorialWelcome3;

            return Save();
        }

        public bool ChangeTutorialInGamePopup(bool isTutorialInGamePopup)
        {
            if (IsTutorialInGamePopup == isTutorialInGamePopup)
            {
                return false;
            }

            IsTutorialInGamePopup = isTutorialInGamePopup;

            return Save();
        }


        #endregion
        #region file

        /// <summary>
        /// The file written locally is reused as the cloud payload, so both copies hold the same
        /// data; nothing goes to the cloud if the local write fails.
        /// </summary>
        public bool Save() {

            string cloudSaveData = null;

            if (FileSaver.Save(Global.playerDataPath, this, ref cloudSaveData))
            {
                CloudVariables.PlayerData = cloudSaveData;
                SingletonMonoBehaviour<AlletraCloud>.Instance.SaveToClousStorage();
                // The result reflects the local write only; the cloud call does not affect it.
                return true;
            }

            return false;
        }

        public static Player Load() {

            // A missing file gives null, which Initialize treats as a new player.
            if(!File.Exists(Global.playerDataPath)) {
                return null;
            }

            return FileSaver.Load<Player>(Global.playerDataPath);
        }
        #endregion
    }

    /// <summary>
    /// Per-avatar entry in Player.avatarInfo; AvatarId is the key that GetAvatarStatus and
    /// RegisterAvatar search by, and RegisterAvatar adds an entry only for an id not yet present.
    /// </summary>
    [Serializable]
    public class AvatarStatus {
        public int AvatarId;
        public int Level;
        public int Exp;
        public bool IsNew;
    }
}
