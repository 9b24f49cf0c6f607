/*
 * Backs eleven game-wide values with static wrappers: ten CloudString values and one
 * CloudDateTime, all using PersistenceType.Latest. Each wrapper is created during type
 * initialization, and each constructor initializes its key in DataManager and calls Load. So the
 * first access to any property here initializes and loads all eleven keys in declaration order.
 * The properties forward get and set straight to each wrapper's Value, with no local copy.
 */
using UnityEngine;
using System;

using Pribetor;
using Pribetor.CloudOnce;
using Pribetor.CloudOnce.Internal;
using Pribetor.CloudOnce.CloudPrefs;



namespace Pribetor.CloudOnce
{
    /// <summary>
    /// Static class, so the wrappers are shared across the whole process once type initialization
    /// has run.
    /// </summary>
    public static class CloudVariables
    {
        /// <summary>
        /// The key string passed here is what DataManager receives. Renaming the property changes
        /// nothing stored, but changing the key string points it at a different entry. string.Empty
        /// is both the starting and the default value, through the three-argument CloudString
        /// constructor.
        /// </summary>
        private static readonly Pribetor.CloudOnce.CloudPrefs.CloudString s_playerData = new Pribetor.CloudOnce.CloudPrefs.CloudString("PlayerData", PersistenceType.Latest, string.Empty);

        public static string PlayerData
        {
            get
            {
                // Returns whatever the wrapper currently holds, which right after construction is
                // the state left by Load.
                return s_playerData.Value;
            }
            set
            {
                // Assigns to the wrapper's Value instead of storing a copy here; this class keeps
                // no other state for the setting.
                s_playerData.Value = value;
            }
        }

        private static readonly Pribetor.CloudOnce.CloudPrefs.CloudString s_gameHistory = new Pribetor.CloudOnce.CloudPrefs.CloudString("GameHistory", PersistenceType.Latest, string.Empty);

        public static string GameHistory
        {
            get
            {
                return s_gameHistory.Value;
            }
            set
            {
                s_gameHistory.Value = value;
            }
        }

        private static readonly Pribetor.CloudOnce.CloudPrefs.CloudString s_gameStatistics = new Pribetor.CloudOnce.CloudPrefs.CloudString("GameStatistics", PersistenceType.Latest, string.Empty);

        public static string GameStatistics
        {
            get
            {
                return s_gameStatistics.Value;
            }
            set
            {
                s_gameStatistics.Value = value;
            }
        }

        private static readonly Pribetor.CloudOnce.CloudPrefs.CloudString s_packageState = new Pribetor.CloudOnce.CloudPrefs.CloudString("PackageState", PersistenceType.Latest, string.Empty);

        public static string PackageState
        {
            get
            {
                return s_packageState.Value;
            }
            set
            {
                s_packageState.Value = value;
            }
        }

        /// <summary>
        /// If any one CloudString constructor here throws during type initialization, the whole
        /// class becomes unusable and every later access raises TypeInitializationException.
        /// </summary>
        private static readonly Pribetor.CloudOnce.CloudPrefs.CloudString s_downloadVersion = new Pribetor.CloudOnce.CloudPrefs.CloudString("DownloadVersion", PersistenceType.Latest, string.Empty);

        public static string DownloadVersion
        {
            get
            {
                return s_downloadVersion.Value;
            }
            set
            {
                s_downloadVersion.Value = value;
            }
        }

        private static readonly Pribetor.CloudOnce.CloudPrefs.CloudString s_purchasedPackage = new Pribetor.CloudOnce.CloudPrefs.CloudString("PurchasedPackage", PersistenceType.Latest, string.Empty);

        public static string PurchasedPackage
        {
            get
            {
                return s_purchasedPackage.Value;
            }
            set
            {
                s_purchasedPackage.Value = value;
            }
        }

        private static readonly Pribetor.CloudOnce.CloudPrefs.CloudString s_achievementState = new Pribetor.CloudOnce.CloudPrefs.CloudString("AchievementState", PersistenceType.Latest, string.Empty);

        public static string AchievementState
        {
            get
            {
                return s_achievementState.Value;
            }
            set
            {
                s_achievementState.Value = value;
            }
        }

        private static readonly Pribetor.CloudOnce.CloudPrefs.CloudString s_skinState = new Pribetor.CloudOnce.CloudPrefs.CloudString("SkinState", PersistenceType.Latest, string.Empty);

        public static string SkinState
        {
            get
            {
                return s_skinState.Value;
            }
            set
            {
                s_skinState.Value = value;
            }
        }

        private static readonly Pribetor.CloudOnce.CloudPrefs.CloudString s_playerSettings = new Pribetor.CloudOnce.CloudPrefs.CloudString("PlayerSettings", PersistenceType.Latest, string.Empty);

        public static string PlayerSettings
        {
            get
            {
                return s_playerSettings.Value;
            }
            set
            {
                s_playerSettings.Value = value;
            }
        }

        /// <summary>
        /// The only non-string entry. default(DateTime) is DateTime.MinValue, which is passed as
        /// both the starting and the default value.
        /// </summary>
        private static readonly Pribetor.CloudOnce.CloudPrefs.CloudDateTime s_updateDateTime = new Pribetor.CloudOnce.CloudPrefs.CloudDateTime("UpdateDateTime", PersistenceType.Latest, default(System.DateTime));

        public static System.DateTime UpdateDateTime
        {
            get
            {
                return s_updateDateTime.Value;
            }
            set
            {
                s_updateDateTime.Value = value;
            }
        }

        /// <summary>
        /// Declared last, so it is the last key initialized and loaded during type initialization.
        /// </summary>
        private static readonly Pribetor.CloudOnce.CloudPrefs.CloudString s_purchasedManagement = new Pribetor.CloudOnce.CloudPrefs.CloudString("PurchasedManagement", PersistenceType.Latest, string.Empty);

        public static string PurchasedManagement
        {
            get
            {
                return s_purchasedManagement.Value;
            }
            set
            {
                s_purchasedManagement.Value = value;
            }
        }
    }
}
