using Pribetor.CloudOnce.Internal;


namespace Pribetor.CloudOnce.CloudPrefs
{
    /// <summary>
    /// Int stored under a key. In the shorter constructor, the initial value also becomes the
    /// default.
    /// </summary>
    public sealed class CloudInt : PersistentValue<int>
    {
        /// <summary>
        /// Instantiates a new instance of the <see cref="CloudInt"/> class.
        /// </summary>
        public CloudInt(string key, PersistenceType persistenceType, int value = default(int)) : base(key, persistenceType, value, value, DataManager.GetInt, DataManager.SetInt)
        {
            // The key is registered with DataManager before Load runs.
            DataManager.InitializeInt(key, persistenceType, value);
            Load();
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="CloudInt"/> class.
        /// </summary>
        public CloudInt(string key, PersistenceType persistenceType, int value, int defaultValue) : base(key, persistenceType, value, defaultValue, DataManager.GetInt, DataManager.SetInt)
        {
            DataManager.InitializeInt(key, persistenceType, value);
            Load();
        }
    }
}
