/*
 * Creates one UnifiedLeaderboard per leaderboard in a static readonly field and exposes each one
 * through a get-only property that returns that field, so every caller shares the same instance
 * for as long as the program runs. Each constructor call pairs a name that matches its property
 * with an ID key string. Static initializers set the fields in the order they appear, before any
 * of them is first read. No member does any work beyond returning its field. Adding a leaderboard
 * means adding one field and one property that keep the same naming pattern, and removing one
 * means removing both.
 */
using UnityEngine;

using Pribetor;
using Pribetor.CloudOnce;
using Pribetor.CloudOnce.Internal;
using Pribetor.CloudOnce.CloudPrefs;

namespace Pribetor.CloudOnce
{
    /// <summary>
    /// Static registry of every leaderboard the game submits to. AlletraCloud looks the properties
    /// up by name, so each property is named like its entry in CloudIDs.LeaderboardIDs.
    /// </summary>
    public static class Leaderboards
    {
        /// <summary>
        /// The first argument repeats the property name exactly, and the second is that name in
        /// upper snake case after LEADERBOARD_ID_. For example, SingleSkinHighScore gives
        /// LEADERBOARD_ID_SINGLE_SKIN_HIGH_SCORE. A new entry must keep both forms matching its
        /// field and property.
        /// </summary>
        private static readonly UnifiedLeaderboard s_singleSkinHighScore = new UnifiedLeaderboard("SingleSkinHighScore", "LEADERBOARD_ID_SINGLE_SKIN_HIGH_SCORE");

        /// <summary>
        /// A readonly field behind a getter-only property means no caller can swap the instance;
        /// the reference returned is always the one created when the class was initialized.
        /// </summary>
        public static UnifiedLeaderboard SingleSkinHighScore
        {
            get { return s_singleSkinHighScore; }
        }

        /// <summary>
        /// Pack high scores are numbered 1 to 5, with one field and one property per number, all
        /// following the same pattern.
        /// </summary>
        private static readonly UnifiedLeaderboard s_packHighScore_1 = new UnifiedLeaderboard("PackHighScore_1", "LEADERBOARD_ID_PACK_HIGH_SCORE_1");

        public static UnifiedLeaderboard PackHighScore_1
        {
            get { return s_packHighScore_1; }
        }

        private static readonly UnifiedLeaderboard s_packHighScore_2 = new UnifiedLeaderboard("PackHighScore_2", "LEADERBOARD_ID_PACK_HIGH_SCORE_2");

        public static UnifiedLeaderboard PackHighScore_2
        {
            get { return s_packHighScore_2; }
        }

        private static readonly UnifiedLeaderboard s_packHighScore_3 = new UnifiedLeaderboard("PackHighScore_3", "LEADERBOARD_ID_PACK_HIGH_SCORE_3");

        public static UnifiedLeaderboard PackHighScore_3
        {
            get { return s_packHighScore_3; }
        }

        private static readonly UnifiedLeaderboard s_packHighScore_4 = new UnifiedLeaderboard("PackHighScore_4", "LEADERBOARD_ID_PACK_HIGH_SCORE_4");

        public static UnifiedLeaderboard PackHighScore_4
        {
            get { return s_packHighScore_4; }
        }

        private static readonly UnifiedLeaderboard s_packHighScore_5 = new UnifiedLeaderboard("PackHighScore_5", "LEADERBOARD_ID_PACK_HIGH_SCORE_5");

        public static UnifiedLeaderboard PackHighScore_5
        {
            get { return s_packHighScore_5; }
        }

        /// <summary>
        /// Single high scores follow the same pattern; each number's two strings must agree with
        /// its field and property names.
        /// </summary>
        private static readonly UnifiedLeaderboard s_singleHighScore_1 = new UnifiedLeaderboard("SingleHighScore_1", "LEADERBOARD_ID_SINGLE_HIGH_SCORE_1");

        public static UnifiedLeaderboard SingleHighScore_1
        {
            get { return s_singleHighScore_1; }
        }

        private static readonly UnifiedLeaderboard s_singleHighScore_2 = new UnifiedLeaderboard("SingleHighScore_2", "LEADERBOARD_ID_SINGLE_HIGH_SCORE_2");

        public static UnifiedLeaderboard SingleHighScore_2
        {
            get { return s_singleHighScore_2; }
        }

        private static readonly UnifiedLeaderboard s_singleHighScore_3 = new UnifiedLeaderboard("SingleHighScore_3", "LEADERBOARD_ID_SINGLE_HIGH_SCORE_3");

        public static UnifiedLeaderboard SingleHighScore_3
        {
            get { return s_singleHighScore_3; }
        }

        private static readonly UnifiedLeaderboard s_singleHighScore_4 = new UnifiedLeaderboard("SingleHighScore_4", "LEADERBOARD_ID_SINGLE_HIGH_SCORE_4");

        public static UnifiedLeaderboard SingleHighScore_4
        {
            get { return s_singleHighScore_4; }
        }

        private static readonly UnifiedLeaderboard s_singleHighScore_5 = new UnifiedLeaderboard("SingleHighScore_5", "LEADERBOARD_ID_SINGLE_HIGH_SCORE_5");

        public static UnifiedLeaderboard SingleHighScore_5
        {
            get { return s_singleHighScore_5; }
        }

        private static readonly UnifiedLeaderboard s_singleHighScore_7 = new UnifiedLeaderboard("SingleHighScore_7", "LEADERBOARD_ID_SINGLE_HIGH_SCORE_7");

        public static UnifiedLeaderboard SingleHighScore_7
        {
            get { return s_singleHighScore_7; }
        }

        private static readonly UnifiedLeaderboard s_singleHighScore_8 = new UnifiedLeaderboard("SingleHighScore_8", "LEADERBOARD_ID_SINGLE_HIGH_SCORE_8");

        public static UnifiedLeaderboard SingleHighScore_8
        {
            get { return s_singleHighScore_8; }
        }

        private static readonly UnifiedLeaderboard s_singleHighScore_9 = new UnifiedLeaderboard("SingleHighScore_9", "LEADERBOARD_ID_SINGLE_HIGH_SCORE_9");

        public static UnifiedLeaderboard SingleHighScore_9
        {
            get { return s_singleHighScore_9; }
        }

        /// <summary>
        /// Two-digit suffixes such as 10 and 11 stay unpadded in both the name and the ID key
        /// string.
        /// </summary>
        private static readonly UnifiedLeaderboard s_singleHighScore_10 = new UnifiedLeaderboard("SingleHighScore_10", "LEADERBOARD_ID_SINGLE_HIGH_SCORE_10");

        public static UnifiedLeaderboard SingleHighScore_10
        {
            get { return s_singleHighScore_10; }
        }

        private static readonly UnifiedLeaderboard s_singleHighScore_11 = new UnifiedLeaderboard("SingleHighScore_11", "LEADERBOARD_ID_SINGLE_HIGH_SCORE_11");

        public static UnifiedLeaderboard SingleHighScore_11
        {
            get { return s_singleHighScore_11; }
        }
    }
}
