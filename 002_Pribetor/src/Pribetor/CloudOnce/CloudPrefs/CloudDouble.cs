/*
 * Wraps a double as a PersistentValue backed by DataManager's double getter and setter. Each
 * constructor passes the key and value to DataManager.InitializeDouble before calling Load.
 */
using Pribetor.CloudOnce.Internal;


namespace Pribetor.CloudOnce.CloudPrefs
{
    public sealed class CloudDouble : PersistentValue<double>
    {
        /// <summary>
        /// With a single value argument, that value is passed as both the current and the default
        /// value.
        /// </summary>
        public CloudDouble(string key, PersistenceType persistenceType, double value = default(double)) : base(key, persistenceType, value, value, DataManager.GetDouble, DataManager.SetDouble)
        {
            DataManager.InitializeDouble(key, persistenceType, value);
            Load();
        }

        public CloudDouble(string key, PersistenceType persistenceType, double value, double defaultValue) : base(key, persistenceType, value, defaultValue, DataManager.GetDouble, DataManager.SetDouble)
        {
            DataManager.InitializeDouble(key, persistenceType, value);
            Load();
        }
    }
}
