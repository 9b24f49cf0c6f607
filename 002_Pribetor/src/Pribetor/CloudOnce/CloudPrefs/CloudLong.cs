using Pribetor.CloudOnce.Internal;


namespace Pribetor.CloudOnce.CloudPrefs
{
    /// <summary>
    /// Long stored under a key. In the shorter constructor, the initial value also becomes the
    /// default.
    /// </summary>
    public sealed class CloudLong : PersistentValue<long>
    {
        /// <summary>
        /// Instantiates a new instance of the <see cref="CloudLong"/> class.
        /// </summary>
        public CloudLong(string key, PersistenceType persistenceType, long value = default(long)) : base(key, persistenceType, value, value, DataManager.GetLong, DataManager.SetLong)
        {
            // The key is registered with DataManager before Load runs.
            DataManager.InitializeLong(key, persistenceType, value);
            Load();
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="CloudLong"/> class.
        /// </summary>
        public CloudLong(string key, PersistenceType persistenceType, long value, long defaultValue) : base(key, persistenceType, value, defaultValue, DataManager.GetLong, DataManager.SetLong)
        {
            DataManager.InitializeLong(key, persistenceType, value);
            Load();
        }
    }
}
