/*
 * Connects the game to the Cloud service for sign-in, leaderboards, achievements and cloud saves,
 * and moves local save files to and from cloud variables. Initialize starts the service only on
 * the prod bundle. Most calls do nothing until OnInitializeComplete sets isInitialized.
 * Achievement unlocks that fail, or that come before initialization, are kept in a comma-separated
 * PlayerPrefs queue and resent on the next sign-in. Backup and restore run through the nested
 * DataRestore, which Update steps one file per frame. A restore first loads the cloud, shows the
 * saved player name and time, and after confirmation writes the files and restarts the game.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Pribetor.CloudOnce;
using Pribetor.CloudOnce.Internal;
using UnityEngine;

/// <summary>
/// Singleton component; its Update must keep running, since that is the only place DataRestore
/// makes progress.
/// </summary>
public class AlletraCloud : SingletonMonoBehaviour<AlletraCloud>
{
    /// <summary>
    /// Set only by the Cloud initialize-complete event; gates leaderboard, overlay, backup-free
    /// restore and achievement sending.
    /// </summary>
    private bool isInitialized = false;

    public DataRestore dataRestore { get; private set; }
    public bool IsInitialized
    {
        get { return this.isInitialized; }
    }

    //--------------------------------------------------
    protected override void Awake()
    {
        base.Awake();
        // Created in Awake so that Update, which calls into it every frame, has an instance from
        // the first frame.
        this.dataRestore = new DataRestore();
    }

    //---------------------------------------------------
    void Update()
    {
        // Advances a running backup or restore by one file; does nothing while DataRestore is idle
        // or ended.
        dataRestore.Update();
    }


    /// <summary>
    /// Subscribed before Cloud.Initialize runs so that its events reach this class.
    /// </summary>
    private void AttachedEvent()
    {
        Cloud.OnInitializeComplete += OnInitializeComplete;
        Cloud.OnSignedInChanged += OnSignedInChangedCallback;
    }

    //---------------------------------------------------
    public void Initialize()
    {
        // After initialization, a repeat call only tries a sign-in, and only when not signed in
        // and the stored auto-sign-in flag is on.
        if (this.isInitialized)
        {
            if (Cloud.IsSignedIn) { }
            else
            {
                if (IsAutoSignIn()) Cloud.SignIn(true, null);
            }
        }
        else
        {
            // 本番環境のみ初期化
            if (EnvironmentManager.IsProdBundleIdentifier())
            {
                // Outside the prod bundle this branch never runs, so isInitialized stays false:
                // gated calls do nothing, and achievements only queue.
                AttachedEvent();
                Cloud.Initialize(true, IsAutoSignIn(), true);
            }
        }
    }

    void OnInitializeComplete()
    {
        // The only place isInitialized turns true.
        this.isInitialized = true;
    }

    void OnSignedInChangedCallback(bool isSignIn)
    {
        OnSignedInChanged(isSignIn);
    }

    void OnSignedInChanged(bool isSignIn)
    {
        // Queued achievements are resent only on sign-in, and only when IsActiveCloudSave holds.
        if (isSignIn && IsActiveCloudSave())
        {
            ReUploadAchievement();
        }

        // The sign-in state becomes the auto-sign-in preference, so signing out turns auto sign-in
        // off for the next Initialize.
        UpdateAutoSignIn(isSignIn);
    }

    //-----------------------------------
    public UnifiedLeaderboard GetLeaderBoard(string id)
    {
        // Reads a static property named by id on the Leaderboards type through reflection. If the
        // type or the property isn't found, the chained calls throw NullReferenceException.
        var type = Type.GetType("Pribetor.CloudOnce.Leaderboards");
        var propertyInfo = type.GetProperty(id);
        return propertyInfo.GetGetMethod().Invoke(null, null) as UnifiedLeaderboard;
    }

    //--------------------------------------------------
    // リーダーボードの情報を入力
    public void SubmitLeaderBoards(UnifiedLeaderboard leaderboard,long score)
    {
        this.SubmitLeaderBoards(leaderboard.ID, score);
    }
    public const string LEADER_BOARD_ID_PACK_HIGH_SCORE_PREFIX = "PackHighScore_";
    public const string LEADER_BOARD_ID_PACK_SINGLE_SCORE_PREFIX = "SingleHighScore_";

    public void SubmitLeaderBoards(string leaderboardId, long score)
    {
        // Unlike achievements, scores sent before initialization are dropped, not queued.
        if (this.isInitialized)
        {
            Cloud.Leaderboards.SubmitScore(leaderboardId, score, null);
        }
    }

    //--------------------------------------------
    private const string ACHIEVEMENT_QUEUE_PLAYER_PREFS_KEY = "AchievementQueue";

    // アチーブメントの情報を入力
    public void UnlockAchievement(UnifiedAchievement achievement)
    {
        this.UnlockAchievement(achievement.ID);
    }
    private void UnlockAchievement(string achievementId)
    {
        if (this.isInitialized)
        {
            // An error response queues the ID for ReUploadAchievement; a success leaves the queue
            // unchanged.
            Cloud.Achievements.UnlockAchievement(achievementId,
                (response) =>
                {
                    if (response.HasError) SaveUnsendAchievement(achievementId);
                });
        }
        else
        {
            SaveUnsendAchievement(achievementId);
        }
    }

    //-------------------------------------
    public void ShowLeaderBoards(UnifiedLeaderboard leaderboards = null)
    {
        // Sign-in is checked before isInitialized, so the not-signed-in popup shows even if the
        // service never initialized.
        if (!Cloud.IsSignedIn)
        {
            PopupMenuLoader.LoadDialogPopup(LocalizeManager.Text("COMMON_NOT_SIGNIN_TITLE"), LocalizeManager.Text("COMMON_NOT_SIGNIN_DESC"), null);
            return;
        }

        if (this.isInitialized)
        {
            // With null, the overlay opens through Cloud.Leaderboards; a given board opens its own
            // overlay.
            if (leaderboards == null)
            {
                Cloud.Leaderboards.ShowOverlay(string.Empty);
            }
            else
            {
                leaderboards.ShowOverlay();
            }
        }
    }

    //-----------------------------------------
    public void ShowAchievement()
    {
        if (!Cloud.IsSignedIn)
        {
            PopupMenuLoader.LoadDialogPopup(LocalizeManager.Text("COMMON_NOT_SIGNIN_TITLE"), LocalizeManager.Text("COMMON_NOT_SIGNIN_DESC"), null);
            return;
        }

        if (this.isInitialized)
        {
            Cloud.Achievements.ShowOverlay();
        }
    }
    //---------------------------------------
    // アチーブメントの送信に失敗した時にPlayerPrefsに保存する
    private void SaveUnsendAchievement(string achievementId)
    {
        List<string> unsended = null;
        string data = PlayerPrefs.GetString(ACHIEVEMENT_QUEUE_PLAYER_PREFS_KEY, string.Empty);
        // The queue is one comma-joined string, and an ID already present is not added again.
        // Example: stored "a,b" plus "c" writes "a,b,c", while adding "b" returns without writing.
        if (string.IsNullOrEmpty(data))
        {   // 保存されていない
            unsended = new List<string>();
        }
        else
        {   // 保存されていた
            unsended = new List<string>();
            unsended.AddRange(data.Split(','));
            if (unsended.Contains(achievementId)) return;
        }
        unsended.Add(achievementId);
        string saved = string.Join(",", unsended.ToArray());
        PlayerPrefs.SetString(ACHIEVEMENT_QUEUE_PLAYER_PREFS_KEY, saved);
    }

    private void RemoveUnsendAchievement(string achievementId)
    {
        string data = PlayerPrefs.GetString(ACHIEVEMENT_QUEUE_PLAYER_PREFS_KEY, string.Empty);
        if (string.IsNullOrEmpty(data))
        {   // 保存されていない
            return;
        }
        else
        {   // 保存されていた
            List<string> unsended = new List<string>();
            unsended.AddRange(data.Split(','));
            // Removes every copy of the ID. Removing the last ID writes an empty string, which
            // later reads as an empty queue.
            unsended.RemoveAll(m => m.Equals(achievementId));
            string saved = string.Join(",", unsended.ToArray());
            PlayerPrefs.SetString(ACHIEVEMENT_QUEUE_PLAYER_PREFS_KEY, saved);
        }
    }

    // 送信に失敗したものを再送する
    private void ReUploadAchievement()
    {
        string data = PlayerPrefs.GetString(ACHIEVEMENT_QUEUE_PLAYER_PREFS_KEY, string.Empty);
        if (string.IsNullOrEmpty(data)) return;
        List<string> unsended = new List<string>();
        unsended.AddRange(data.Split(','));
        // Sends every queued ID at once. achievementId is declared inside the loop, so each
        // callback removes its own ID on success. Failed IDs stay queued for the next sign-in.
        for (int i = 0; i < unsended.Count; ++i)
        {
            string achievementId = unsended[i];
            Cloud.Achievements.UnlockAchievement(achievementId,
                (response) => {
                    if (response.Result) RemoveUnsendAchievement(achievementId);
                });
        }
    }

    /// <summary>
    /// The first call with no stored key writes OFF yet returns true. Later calls return whether
    /// the stored value equals ON.
    /// </summary>
    public bool IsAutoSignIn()
    {
        if (!PlayerPrefs.HasKey(GPGS_AUTO_SIGNIN_PLAYER_PREFS_KEY))
        {
            PlayerPrefs.SetInt(GPGS_AUTO_SIGNIN_PLAYER_PREFS_KEY, GPGS_AUTO_SIGNIN_OFF);
        }
        else
        {
            return PlayerPrefs.GetInt(GPGS_AUTO_SIGNIN_PLAYER_PREFS_KEY) == GPGS_AUTO_SIGNIN_ON;
        }
        return true;
    }

    public bool IsActiveCloudSave()
    {
        // Both the player's cloud-save setting and registration must hold; this gates backups and
        // achievement resends.
        return PlayerData.GetIsActiveCloudSave() && PlayerData.IsPlayerRegistered();
    }

    public void SaveToClousStorage()
    {
        if (IsActiveCloudSave())
        {
            // Stamped before Save so the time shown in the restore prompt goes up with this save;
            // DateTime.Now is local time.
            CloudVariables.UpdateDateTime = DateTime.Now;
            Cloud.Storage.Save();
        }
    }  

    const string GPGS_AUTO_SIGNIN_PLAYER_PREFS_KEY = "GPGSAutoSignIn";
    const int GPGS_AUTO_SIGNIN_ON = 1;
    const int GPGS_AUTO_SIGNIN_OFF = 0;

    public void UpdateAutoSignIn(bool isAutoSignIn)
    {
        // Called on each sign-in change; writes 1 or 0 under the GPGSAutoSignIn key.
        int signInState = isAutoSignIn ? GPGS_AUTO_SIGNIN_ON : GPGS_AUTO_SIGNIN_OFF;
        PlayerPrefs.SetInt(GPGS_AUTO_SIGNIN_PLAYER_PREFS_KEY, signInState);
    }

    // クラウドセーブファイルからデータを復元する
    public T Restore<T>(string cloudData) where T : class
    {
        // Returns null for empty input, for text that isn't Base64, or for zero decoded bytes.
        // Failures inside Deserialize or the cast to T are not caught and reach the caller.
        if (string.IsNullOrEmpty(cloudData))
        {
            return null;
        }
        T data = null;

        byte[] bytes = new byte[0];
        try
        {
            bytes = Convert.FromBase64String(cloudData);
        }
        catch (System.FormatException)
        {
            // 復元エラー
            return data;
        }

        if (bytes.Length <= 0)
        {
            return null;
        }

        using (MemoryStream inputStream = new MemoryStream(bytes))
        {
#pragma warning disable
            BinaryFormatter binaryFormatter = new BinaryFormatter();
#pragma warning restore
            // Only the types a player save holds are bound; any other type in the data is refused.
            binaryFormatter.Binder = new SaveBinder(typeof(T), typeof(List<int>), typeof(List<PlayerData.AvatarStatus>), typeof(PlayerData.AvatarStatus), typeof(PlayerData.eRecordingType));

            data = (T)binaryFormatter.Deserialize(inputStream);
        }
        return data;
    }

    /// <summary>
    /// BindToType builds the assembly-qualified name and throws SerializationException unless the
    /// resolved type is one of those given to the constructor. A name that can't be resolved gives
    /// null, which is never in the list, so it is refused as well.
    /// </summary>
    private class SaveBinder : SerializationBinder
    {
        private Type[] types;

        public SaveBinder(params Type[] types)
        {
            this.types = types;
        }

        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (Array.IndexOf(types, type) < 0)
            {
                throw new SerializationException(typeName);
            }
            return type;
        }
    }

    #region データバックアップ＆リストア

    //---------------------------------------------
    // ユーザーデータのバックアップ
    public void DataBackUp(bool ignore = false)
    {
        // With ignore true, no barrier is shown and the backup callback field is left as it was,
        // so a callback set by an earlier call still fires.
        if (!ignore)
        {
            OutGameScene.ShowBarrier();
            this.dataRestore.OnDataBackupCompleteCallback = OnCloudSavedGameCompleteCallback;
        }

        this.dataRestore.Backup();
    }
    void OnCloudSavedGameCompleteCallback(bool result)
    {
        if (result)
        {
            PopupMenuLoader.LoadDialogPopup(string.Empty, LocalizeManager.Text("OPTION_GAMEDATA_SAVE_DONE"), null);
            OutGameScene.HideBarrier();
        }
        else
        {
            // On failure, the dialog's first action only hides the barrier. The second closes the
            // dialog and starts another backup with this same callback, so the barrier stays up
            // until that backup reports.
            PopupMenuLoader.LoadSelectDialogPopup(string.Empty, LocalizeManager.Text("OPTION_GAMEDATA_SAVE_RETRY"), () =>
            {
                OutGameScene.HideBarrier();
            }, () =>
            {
                PopupMenuLoader.CloseTopMenu();
                var instance = SingletonMonoBehaviour<AlletraCloud>.Instance;
                instance.dataRestore.OnDataBackupCompleteCallback = OnCloudSavedGameCompleteCallback;
                instance.dataRestore.Backup();
            });
        }
    }

    //------------------------------------------------
    // ユーザーデータのリストア
    public void UserDataRestore()
    {
        // Does nothing before initialization. When signed in, it loads the cloud and continues in
        // OnCloudLoadCompleteCallback.
        if (this.IsInitialized)
        {
            if (Cloud.IsSignedIn)
            {
                OutGameScene.ShowBarrier();
                // Added for each load and removed first thing in the callback, so each load calls
                // it once.
                Cloud.OnCloudLoadComplete += this.OnCloudLoadCompleteCallback;
                Cloud.Storage.Load();
            }
            else
            {
                // ログインしていない時の表示
                PopupMenuLoader.LoadDialogPopup(LocalizeManager.Text("COMMON_NOT_SIGNIN_TITLE"), LocalizeManager.Text("COMMON_NOT_SIGNIN_DESC"), null);
            }
        }
    }

    // ロードが終わった後、ユーザーデータを読み出して比較する。
    private void OnCloudLoadCompleteCallback(bool result)
    {
        Cloud.OnCloudLoadComplete -= this.OnCloudLoadCompleteCallback;
        OutGameScene.HideBarrier();
        if (result)
        {
            DataManager.RefreshCloudValues();
            // The player is read from the freshly loaded cloud value; null, whether nothing was
            // saved or it couldn't be read, shows the no-data popup.
            PlayerData.Player player = this.Restore<PlayerData.Player>(CloudVariables.PlayerData);

            if (player == null)
            {
                PopupMenuLoader.LoadDialogPopup(LocalizeManager.Text("RECOVERY_NO_DATA_ERROR_TITLE"), LocalizeManager.Text("RECOVERY_NO_DATA_ERROR_DESC"), null);
            }
            else
            {
                DateTime dateTime = CloudVariables.UpdateDateTime;
                String message = LocalizeManager.ReplaceIdText("RECOVERY_SAVED_DATA_DATE", "PLAYER_NAME", player.PlayerName);
                // Fills the date placeholders with a four-digit year, two-digit month and day, and
                // 24-hour time; for example, 9:05 in the evening gives "21:05".
                message = LocalizeManager.ReplaceText(message, "[DATE_YEAR]", dateTime.ToString("yyyy"));
                message = LocalizeManager.ReplaceText(message, "[DATE_MONTH]", dateTime.ToString("MM"));
                message = LocalizeManager.ReplaceText(message, "[DATE_DAY]", dateTime.ToString("dd"));
                message = LocalizeManager.ReplaceText(message, "[DATE_TIME]", dateTime.ToString("HH:mm"));

                // OnRestoreUserDataCallback is the dialog's second action; the first is null.
                PopupMenuLoader.LoadSelectDialogPopup(LocalizeManager.Text("RECOVERY_ASK_TITLE"), message, null, this.OnRestoreUserDataCallback);
            }
        }
        else
        {
            PopupMenuLoader.LoadDialogPopup(LocalizeManager.Text("RECOVERY_READ_ERROR_TITLE"), LocalizeManager.Text("RECOVERY_READ_ERROR_DESC"), null);
        }
    }

    // ユーザーデータの復元
    private void OnRestoreUserDataCallback()
    {
        // The completion callback is set before Restore starts. It fires after the files are
        // written and purchases rechecked, and then the popup's action restarts the game.
        PopupMenuLoader.CloseTopMenu();
        OutGameScene.ShowBarrier();
        this.dataRestore.OnDataRestoreCompleteCallback = () =>
        {
            OutGameScene.HideBarrier();
            TotalAnalytics.CustomEvent("UT_Client_DataRecovery", "recovery", true, TotalAnalytics.eType.All);   // データリカバリー済みフラグ（クライアント用）
            PopupMenuLoader.LoadDialogPopup(LocalizeManager.Text("RECOVERY_RESTART_TITLE"), LocalizeManager.Text("RECOVERY_RESTART_DESC"),
                () =>
                {
                    GlobalInitializer.ReStart();
                });
        };
        this.dataRestore.Restore();
    }
    #endregion

    #region 内部クラス

    // データリストア＆バックアップ用クラス
    public class DataRestore
    {
        public delegate void DataRestoreCompleteEventHandler();
        public delegate void DataBackupCompleteEventHandler(bool result);

        // 各データの状態
        private enum eDataRestoreState
        {
            /// <summary>
            /// Invalid is the start state and End the finished one. Only Restore and Backup refuse
            /// a new run, so either kind of run can start from Invalid or End.
            /// </summary>
            Invalid = -1,
            Init = 0,
            Restore,
            Backup,
            End
        }

        // 現在の状態
        private eDataRestoreState state = eDataRestoreState.Invalid;

        // データキュー
        private Queue<DataQueue> restoreQueues;
        /// <summary>
        /// Both queues are rebuilt by AddDataQueue on each accepted Restore or Backup call.
        /// </summary>
        private Queue<DataQueue> backupQueue;

        /// <summary>
        /// Invoked with no argument once the restore files are written and purchases rechecked.
        /// </summary>
        public DataRestoreCompleteEventHandler OnDataRestoreCompleteCallback;
        /// <summary>
        /// Receives the cloud save result after a backup.
        /// </summary>
        public DataBackupCompleteEventHandler OnDataBackupCompleteCallback;

        public DataRestore()
        {
        }

        public void Restore()
        {
            if (state == eDataRestoreState.Restore || state == eDataRestoreState.Backup) return;
            AddDataQueue(out restoreQueues);
            state = eDataRestoreState.Restore;
        }
        public void Backup()
        {
            if (state == eDataRestoreState.Restore || state == eDataRestoreState.Backup) return;
            AddDataQueue(out backupQueue);
            state = eDataRestoreState.Backup;
        }

        /// <summary>
        /// Captures each CloudVariables value at call time, together with its local file path and a
        /// setter. Restore writes the captured value, while backup uses only the setter. The ten
        /// entries are handled in this order, one per frame.
        /// </summary>
        private void AddDataQueue(out Queue<DataQueue> queues)
        {
            queues = new Queue<DataQueue>();
            queues.Enqueue(new DataQueue(Global.playerDataPath, CloudVariables.PlayerData, x => CloudVariables.PlayerData = x));
            queues.Enqueue(new DataQueue(Global.GameLogPath, CloudVariables.GameHistory, x => CloudVariables.GameHistory = x));
            queues.Enqueue(new DataQueue(Global.statisticsDataPath, CloudVariables.GameStatistics, x => CloudVariables.GameStatistics = x));
            queues.Enqueue(new DataQueue(Global.packageStateDataPath, CloudVariables.PackageState, x => CloudVariables.PackageState = x));
            queues.Enqueue(new DataQueue(Global.downloadVersionFilePath, CloudVariables.DownloadVersion, x => CloudVariables.DownloadVersion = x));
            queues.Enqueue(new DataQueue(Global.purchasedPackagePath, CloudVariables.PurchasedPackage, x => CloudVariables.PurchasedPackage = x));
            queues.Enqueue(new DataQueue(Global.purchasedManagementPath, CloudVariables.PurchasedManagement, x => CloudVariables.PurchasedManagement = x));
            queues.Enqueue(new DataQueue(Global.AchievementStatePath, CloudVariables.AchievementState, x => CloudVariables.AchievementState = x));
            queues.Enqueue(new DataQueue(Global.skinStatePath, CloudVariables.SkinState, x => CloudVariables.SkinState = x));
            queues.Enqueue(new DataQueue(Global.userSettingsPath, CloudVariables.PlayerSettings, x => CloudVariables.PlayerSettings = x));
        }

        public void Update()
        {
            switch (state)
            {
                case eDataRestoreState.Restore:
                    if (restoreQueues.Count > 0)
                    {
                        var data = restoreQueues.Dequeue();
                        // An empty cloud value deletes the local file, so a restore also removes
                        // data the save didn't hold; otherwise FileSaver.Restore writes the value.
                        if (string.IsNullOrEmpty(data.Data))
                        {
                            if (File.Exists(data.FileName))
                            {
                                File.Delete(data.FileName);
                            }
                        }
                        else
                        {
                            FileSaver.Restore(data.FileName, data.Data);
                        }
                        // State stays Restore until WaitRestore ends, so new runs are refused
                        // meanwhile, and the later frames with an empty queue do nothing.
                        if (restoreQueues.Count <= 0)
                        {
                            SingletonMonoBehaviour<AlletraCloud>.Instance.StartCoroutine(WaitRestore());
                        }
                    }
                    break;

                case eDataRestoreState.Backup:
                    if (backupQueue.Count > 0)
                    {
                        var data = backupQueue.Dequeue();
                        // Copies the local file's backup contents into its cloud variable through
                        // the setter.
                        data.Setter(FileSaver.Backup(data.FileName));

                        if (backupQueue.Count <= 0)
                        {
                            // End is set as soon as the last file is read, before the cloud save
                            // reports its result.
                            state = eDataRestoreState.End;
                            Cloud.OnCloudSaveComplete += OnCloudSaveComplete;
                            SingletonMonoBehaviour<AlletraCloud>.Instance.SaveToClousStorage();
                        }
                    }
                    break;
            }
        }

        private void OnCloudSaveComplete(bool result)
        {
            // Unsubscribes first so a later save won't call this again; the callback field itself
            // is not cleared.
            Cloud.OnCloudSaveComplete -= OnCloudSaveComplete;
            if (OnDataBackupCompleteCallback != null)
            {
                OnDataBackupCompleteCallback(result);
            }
        }

        IEnumerator WaitRestore()
        {
            SingletonMonoBehaviour<PurchaseManager>.Instance.RestorePurchases();
            // Waits one frame at a time until the purchase restore stops being busy.
            while (SingletonMonoBehaviour<PurchaseManager>.Instance.IsBusy)
            {
                yield return null;
            }

            // Marks as paid each purchase that has a receipt and isn't paid yet; purchases already
            // paid are left alone.
            foreach (var purchase in PurchaseManager.GetPurchaseList())
            {
                bool hasReceipt = false;
                hasReceipt = SingletonMonoBehaviour<PurchaseManager>.Instance.HasReceipt(purchase.PurchaseAndroidId);
                if (hasReceipt && !PurchaseManager.IsPaied(purchase.Id))
                {
                    PurchaseManager.SetPaied(purchase);
                }
            }

            state = eDataRestoreState.End;
            if (OnDataRestoreCompleteCallback != null)
            {
                OnDataRestoreCompleteCallback();
            }
        }

        /// <summary>
        /// One file's path, the cloud value captured for it, and the setter for its cloud variable.
        /// </summary>
        public class DataQueue
        {
            public string FileName;
            public string Data;
            public Action<string> Setter;

            public DataQueue(string fileName, string data, Action<string> setter)
            {
                this.FileName = fileName;
                this.Data = data;
                this.Setter = setter;
            }
        }
    }
    #endregion
}
