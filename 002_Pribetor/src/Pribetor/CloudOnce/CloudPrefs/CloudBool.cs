using Pribetor.CloudOnce.Internal;


namespace Pribetor.CloudOnce.CloudPrefs
{
    /// <summary>
    /// Bool stored under a key. The shorter constructor uses the initial value as the default too.
    /// </summary>
    public sealed class CloudBool : PersistentValue<bool>
    {
        /// <summary>
        /// Instantiates a new instance of the <see cref="CloudBool"/> class.
        /// </summary>
        public CloudBool(string key, PersistenceType persistenceType, bool value = default(bool)) : base(key, persistenceType, value, value, DataManager.GetBool, DataManager.SetBool)
        {
            // The key is registered with DataManager before Load runs.
            DataManager.InitializeBool(key, persistenceType, value);
            Load();
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="CloudBool"/> class.
        /// </summary>
        public CloudBool(string key, PersistenceType persistenceType, bool value, bool defaultValue) : base(key, persistenceType, value, defaultValue, DataManager.GetBool, DataManager.SetBool)
        {
            DataManager.InitializeBool(key, persistenceType, value);
            Load();
        }
    }
}
