/*
 * Wraps a float as a PersistentValue backed by DataManager's float getter and setter. Each
 * constructor initializes the key in DataManager and then loads.
 */
using Pribetor.CloudOnce.Internal;


namespace Pribetor.CloudOnce.CloudPrefs
{
    public sealed class CloudFloat : PersistentValue<float>
    {
        public CloudFloat(string key, PersistenceType persistenceType, float value = default(float)) : base(key, persistenceType, value, value, DataManager.GetFloat, DataManager.SetFloat)
        {
            DataManager.InitializeFloat(key, persistenceType, value);
            Load();
        }

        /// <summary>
        /// In both constructors, Initialize runs before Load, so DataManager has already been given
        /// the key and value when Load is called.
        /// </summary>
        public CloudFloat(string key, PersistenceType persistenceType, float value, float defaultValue) : base(key, persistenceType, value, defaultValue, DataManager.GetFloat, DataManager.SetFloat)
        {
            DataManager.InitializeFloat(key, persistenceType, value);
            Load();
        }
    }
}
