using Pribetor.CloudOnce.Internal;


namespace Pribetor.CloudOnce.CloudPrefs
{
    public sealed class CloudUInt : PersistentValue<uint>
    {
        /// <summary>
        /// Instantiates a new instance of the <see cref="CloudUInt"/> class.
        /// </summary>
        public CloudUInt(string key, PersistenceType persistenceType, uint value = default(uint)) : base(key, persistenceType, value, value, DataManager.GetUInt, DataManager.SetUInt)
        {
            // Uint stored under a key. In the shorter constructor, the initial value also becomes
            // the default.
            DataManager.InitializeUInt(key, persistenceType, value);
            Load();
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="CloudUInt"/> class.
        /// </summary>
        public CloudUInt(string key, PersistenceType persistenceType, uint value, uint defaultValue) : base(key, persistenceType, value, defaultValue, DataManager.GetUInt, DataManager.SetUInt)
        {
            // Only value is registered with DataManager, not defaultValue.
            DataManager.InitializeUInt(key, persistenceType, value);
            Load();
        }
    }
}
