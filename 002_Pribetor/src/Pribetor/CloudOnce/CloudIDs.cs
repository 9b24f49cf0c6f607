/*
 * Supplies the raw identifier strings for achievements and leaderboards, grouped into two nested
 * static classes. Each property returns a compile-time string literal, and because C# interns
 * literals, repeated reads give the same string instance without allocating. The achievement
 * strings repeat exactly the second constructor argument used for the matching property in
 * Achievements, so the two lists must be edited together. The leaderboard strings have no matching
 * object list here, so these properties are the only place those identifiers appear.
 */
using UnityEngine;

using Pribetor;
using Pribetor.CloudOnce;
using Pribetor.CloudOnce.Internal;
using Pribetor.CloudOnce.CloudPrefs;

namespace Pribetor.CloudOnce
{
    /// <summary>
    /// Has only nested classes and no members of its own. Callers reach identifiers as
    /// CloudIDs.AchievementIDs.X or CloudIDs.LeaderboardIDs.X.
    /// </summary>
    public static class CloudIDs
    {
        /// <summary>
        /// Twenty-four properties, one for each UnifiedAchievement in Achievements, with the same
        /// names and the same suffix numbers.
        /// </summary>
        public static class AchievementIDs
        {
            public static string AchievementId_30 { get { return "ACHIEVEMENT_ID_30"; } }

            public static string AchievementId_31 { get { return "ACHIEVEMENT_ID_31"; } }

            public static string AchievementId_32 { get { return "ACHIEVEMENT_ID_32"; } }

            public static string AchievementId_33 { get { return "ACHIEVEMENT_ID_33"; } }

            public static string AchievementId_34 { get { return "ACHIEVEMENT_ID_34"; } }

            public static string AchievementId_35 { get { return "ACHIEVEMENT_ID_35"; } }

            public static string AchievementId_146 { get { return "ACHIEVEMENT_ID_146"; } }

            public static string AchievementId_147 { get { return "ACHIEVEMENT_ID_147"; } }

            public static string AchievementId_148 { get { return "ACHIEVEMENT_ID_148"; } }

            public static string AchievementId_169 { get { return "ACHIEVEMENT_ID_169"; } }

            public static string AchievementId_170 { get { return "ACHIEVEMENT_ID_170"; } }

            public static string AchievementId_171 { get { return "ACHIEVEMENT_ID_171"; } }

            public static string AchievementId_172 { get { return "ACHIEVEMENT_ID_172"; } }

            public static string AchievementId_173 { get { return "ACHIEVEMENT_ID_173"; } }

            public static string AchievementId_174 { get { return "ACHIEVEMENT_ID_174"; } }

            public static string AchievementId_175 { get { return "ACHIEVEMENT_ID_175"; } }

            public static string AchievementId_176 { get { return "ACHIEVEMENT_ID_176"; } }

            public static string AchievementId_177 { get { return "ACHIEVEMENT_ID_177"; } }

            public static string AchievementId_178 { get { return "ACHIEVEMENT_ID_178"; } }

            public static string AchievementId_179 { get { return "ACHIEVEMENT_ID_179"; } }

            public static string AchievementId_180 { get { return "ACHIEVEMENT_ID_180"; } }

            public static string AchievementId_190 { get { return "ACHIEVEMENT_ID_190"; } }

            public static string AchievementId_191 { get { return "ACHIEVEMENT_ID_191"; } }

            public static string AchievementId_192 { get { return "ACHIEVEMENT_ID_192"; } }
        }

        /// <summary>
        /// Sixteen leaderboard identifiers: one single-skin board, five pack boards numbered 1 to
        /// 5, and ten single boards numbered 1 to 5 and 7 to 11.
        /// </summary>
        public static class LeaderboardIDs
        {
            /// <summary>
            /// Property names are not derived from the strings, which use a LEADERBOARD_ID_ prefix
            /// and upper-snake casing. Renaming a property therefore leaves the identifier it
            /// returns unchanged.
            /// </summary>
            public static string SingleSkinHighScore { get { return "LEADERBOARD_ID_SINGLE_SKIN_HIGH_SCORE"; } }

            public static string PackHighScore_1 { get { return "LEADERBOARD_ID_PACK_HIGH_SCORE_1"; } }

            public static string PackHighScore_2 { get { return "LEADERBOARD_ID_PACK_HIGH_SCORE_2"; } }

            public static string PackHighScore_3 { get { return "LEADERBOARD_ID_PACK_HIGH_SCORE_3"; } }

            public static string PackHighScore_4 { get { return "LEADERBOARD_ID_PACK_HIGH_SCORE_4"; } }

            public static string PackHighScore_5 { get { return "LEADERBOARD_ID_PACK_HIGH_SCORE_5"; } }

            public static string SingleHighScore_1 { get { return "LEADERBOARD_ID_SINGLE_HIGH_SCORE_1"; } }

            public static string SingleHighScore_2 { get { return "LEADERBOARD_ID_SINGLE_HIGH_SCORE_2"; } }

            public static string SingleHighScore_3 { get { return "LEADERBOARD_ID_SINGLE_HIGH_SCORE_3"; } }

            public static string SingleHighScore_4 { get { return "LEADERBOARD_ID_SINGLE_HIGH_SCORE_4"; } }

            public static string SingleHighScore_5 { get { return "LEADERBOARD_ID_SINGLE_HIGH_SCORE_5"; } }

            public static string SingleHighScore_7 { get { return "LEADERBOARD_ID_SINGLE_HIGH_SCORE_7"; } }

            public static string SingleHighScore_8 { get { return "LEADERBOARD_ID_SINGLE_HIGH_SCORE_8"; } }

            public static string SingleHighScore_9 { get { return "LEADERBOARD_ID_SINGLE_HIGH_SCORE_9"; } }

            public static string SingleHighScore_10 { get { return "LEADERBOARD_ID_SINGLE_HIGH_SCORE_10"; } }

            public static string SingleHighScore_11 { get { return "LEADERBOARD_ID_SINGLE_HIGH_SCORE_11"; } }
        }
    }
}
