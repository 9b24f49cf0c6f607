/*
 * Exposes twenty-four UnifiedAchievement objects as static read-only properties. Each object is
 * built once from two strings: a name that matches the property, and an upper-case identifier.
 * That identifier is the same literal returned by the same-named property in
 * CloudIDs.AchievementIDs. Callers read a property to get the shared instance, and nothing here
 * creates, replaces or changes an instance after construction. The runtime initializes the static
 * fields before the class is first used, so each property returns the same object for the life of
 * the app domain.
 */
using UnityEngine;

using Pribetor;
using Pribetor.CloudOnce;
using Pribetor.CloudOnce.Internal;
using Pribetor.CloudOnce.CloudPrefs;

namespace Pribetor.CloudOnce
{
    /// <summary>
    /// Holds no instance state and every member is static, so the class cannot be instantiated and
    /// serves only as a lookup point for shared achievement objects.
    /// </summary>
    public static class Achievements
    {
        /// <summary>
        /// Field initializers run in declaration order during type initialization. If any one
        /// UnifiedAchievement constructor throws, the whole class fails with a
        /// TypeInitializationException, and none of its properties can be read afterwards.
        /// </summary>
        private static readonly UnifiedAchievement s_achievementId_30 = new UnifiedAchievement("AchievementId_30", "ACHIEVEMENT_ID_30");

        /// <summary>
        /// Getter-only property that returns the cached field, so repeated reads never construct a
        /// new UnifiedAchievement and two reads always give the same reference.
        /// </summary>
        public static UnifiedAchievement AchievementId_30
        {
            get { return s_achievementId_30; }
        }

        private static readonly UnifiedAchievement s_achievementId_31 = new UnifiedAchievement("AchievementId_31", "ACHIEVEMENT_ID_31");

        public static UnifiedAchievement AchievementId_31
        {
            get { return s_achievementId_31; }
        }

        private static readonly UnifiedAchievement s_achievementId_32 = new UnifiedAchievement("AchievementId_32", "ACHIEVEMENT_ID_32");

        public static UnifiedAchievement AchievementId_32
        {
            get { return s_achievementId_32; }
        }

        private static readonly UnifiedAchievement s_achievementId_33 = new UnifiedAchievement("AchievementId_33", "ACHIEVEMENT_ID_33");

        public static UnifiedAchievement AchievementId_33
        {
            get { return s_achievementId_33; }
        }

        private static readonly UnifiedAchievement s_achievementId_34 = new UnifiedAchievement("AchievementId_34", "ACHIEVEMENT_ID_34");

        public static UnifiedAchievement AchievementId_34
        {
            get { return s_achievementId_34; }
        }

        private static readonly UnifiedAchievement s_achievementId_35 = new UnifiedAchievement("AchievementId_35", "ACHIEVEMENT_ID_35");

        public static UnifiedAchievement AchievementId_35
        {
            get { return s_achievementId_35; }
        }

        /// <summary>
        /// Numbering jumps from 35 to 146 here. The suffix is only part of the name and identifier
        /// strings, and nothing in this class derives it or treats it as an index.
        /// </summary>
        private static readonly UnifiedAchievement s_achievementId_146 = new UnifiedAchievement("AchievementId_146", "ACHIEVEMENT_ID_146");

        public static UnifiedAchievement AchievementId_146
        {
            get { return s_achievementId_146; }
        }

        private static readonly UnifiedAchievement s_achievementId_147 = new UnifiedAchievement("AchievementId_147", "ACHIEVEMENT_ID_147");

        public static UnifiedAchievement AchievementId_147
        {
            get { return s_achievementId_147; }
        }

        private static readonly UnifiedAchievement s_achievementId_148 = new UnifiedAchievement("AchievementId_148", "ACHIEVEMENT_ID_148");

        public static UnifiedAchievement AchievementId_148
        {
            get { return s_achievementId_148; }
        }

        /// <summary>
        /// Entries 169 through 180 form the longest unbroken run. Adding an achievement means
        /// adding both a field and a property here and a matching string in
        /// CloudIDs.AchievementIDs, because the identifier literal is written out separately in
        /// each place.
        /// </summary>
        private static readonly UnifiedAchievement s_achievementId_169 = new UnifiedAchievement("AchievementId_169", "ACHIEVEMENT_ID_169");

        public static UnifiedAchievement AchievementId_169
        {
            get { return s_achievementId_169; }
        }

        private static readonly UnifiedAchievement s_achievementId_170 = new UnifiedAchievement("AchievementId_170", "ACHIEVEMENT_ID_170");

        public static UnifiedAchievement AchievementId_170
        {
            get { return s_achievementId_170; }
        }

        private static readonly UnifiedAchievement s_achievementId_171 = new UnifiedAchievement("AchievementId_171", "ACHIEVEMENT_ID_171");

        public static UnifiedAchievement AchievementId_171
        {
            get { return s_achievementId_171; }
        }

        private static readonly UnifiedAchievement s_achievementId_172 = new UnifiedAchievement("AchievementId_172", "ACHIEVEMENT_ID_172");

        public static UnifiedAchievement AchievementId_172
        {
            get { return s_achievementId_172; }
        }

        private static readonly UnifiedAchievement s_achievementId_173 = new UnifiedAchievement("AchievementId_173", "ACHIEVEMENT_ID_173");

        public static UnifiedAchievement AchievementId_173
        {
            get { return s_achievementId_173; }
        }

        private static readonly UnifiedAchievement s_achievementId_174 = new UnifiedAchievement("AchievementId_174", "ACHIEVEMENT_ID_174");

        public static UnifiedAchievement AchievementId_174
        {
            get { return s_achievementId_174; }
        }

        private static readonly UnifiedAchievement s_achievementId_175 = new UnifiedAchievement("AchievementId_175", "ACHIEVEMENT_ID_175");

        public static UnifiedAchievement AchievementId_175
        {
            get { return s_achievementId_175; }
        }

        private static readonly UnifiedAchievement s_achievementId_176 = new UnifiedAchievement("AchievementId_176", "ACHIEVEMENT_ID_176");

        public static UnifiedAchievement AchievementId_176
        {
            get { return s_achievementId_176; }
        }

        private static readonly UnifiedAchievement s_achievementId_177 = new UnifiedAchievement("AchievementId_177", "ACHIEVEMENT_ID_177");

        public static UnifiedAchievement AchievementId_177
        {
            get { return s_achievementId_177; }
        }

        private static readonly UnifiedAchievement s_achievementId_178 = new UnifiedAchievement("AchievementId_178", "ACHIEVEMENT_ID_178");

        public static UnifiedAchievement AchievementId_178
        {
            get { return s_achievementId_178; }
        }

        private static readonly UnifiedAchievement s_achievementId_179 = new UnifiedAchievement("AchievementId_179", "ACHIEVEMENT_ID_179");

        public static UnifiedAchievement AchievementId_179
        {
            get { return s_achievementId_179; }
        }

        private static readonly UnifiedAchievement s_achievementId_180 = new UnifiedAchievement("AchievementId_180", "ACHIEVEMENT_ID_180");

        public static UnifiedAchievement AchievementId_180
        {
            get { return s_achievementId_180; }
        }

        /// <summary>
        /// The second constructor argument must stay identical to
        /// CloudIDs.AchievementIDs.AchievementId_190. The two files hold the same literal
        /// independently, so changing one without the other leaves them out of step.
        /// </summary>
        private static readonly UnifiedAchievement s_achievementId_190 = new UnifiedAchievement("AchievementId_190", "ACHIEVEMENT_ID_190");

        public static UnifiedAchievement AchievementId_190
        {
            get { return s_achievementId_190; }
        }

        private static readonly UnifiedAchievement s_achievementId_191 = new UnifiedAchievement("AchievementId_191", "ACHIEVEMENT_ID_191");

        public static UnifiedAchievement AchievementId_191
        {
            get { return s_achievementId_191; }
        }

        private static readonly UnifiedAchievement s_achievementId_192 = new UnifiedAchievement("AchievementId_192", "ACHIEVEMENT_ID_192");

        /// <summary>
        /// The last entry, with the same pattern as the rest: a private readonly field is exposed
        /// through a getter only, so callers cannot swap the instance.
        /// </summary>
        public static UnifiedAchievement AchievementId_192
        {
            get { return s_achievementId_192; }
        }
    }
}
