using Pribetor.CloudOnce.Internal;
using System;


namespace Pribetor.CloudOnce.CloudPrefs
{
    /// <summary>
    /// DateTime stored under a key. Unlike the others, this class is not sealed.
    /// </summary>
    public class CloudDateTime : PersistentValue<DateTime>
    {
        /// <summary>
        /// Instantiates a new instance of the <see cref="CloudDateTime"/> class.
        /// </summary>
        public CloudDateTime(string key, PersistenceType persistenceType, DateTime value = default(DateTime)) : base(key, persistenceType, value, value, DataManager.GetDateTime, DataManager.SetDateTime)
        {
            // Only value is registered with DataManager, not defaultValue, in both constructors.
            DataManager.InitializeDateTime(key, persistenceType, value);
            Load();
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="CloudDateTime"/> class.
        /// </summary>
        public CloudDateTime(string key, PersistenceType persistenceType, DateTime value, DateTime defaultValue) : base(key, persistenceType, value, defaultValue, DataManager.GetDateTime, DataManager.SetDateTime)
        {
            DataManager.InitializeDateTime(key, persistenceType, value);
            Load();
        }
    }
}
