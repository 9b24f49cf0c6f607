/*
 * Wraps a decimal as a PersistentValue backed by DataManager's decimal getter and setter. Each
 * constructor passes the key and value to DataManager.InitializeDecimal and then calls Load.
 */
using Pribetor.CloudOnce.Internal;


namespace Pribetor.CloudOnce.CloudPrefs
{
    public sealed class CloudDecimal : PersistentValue<decimal>
    {
        public CloudDecimal(string key, PersistenceType persistenceType, decimal value = default(decimal)) : base(key, persistenceType, value, value, DataManager.GetDecimal, DataManager.SetDecimal)
        {
            DataManager.InitializeDecimal(key, persistenceType, value);
            Load();
        }

        /// <summary>
        /// DataManager is initialized with value, not defaultValue, so the two can differ for this
        /// overload.
        /// </summary>
        public CloudDecimal(string key, PersistenceType persistenceType, decimal value, decimal defaultValue) : base(key, persistenceType, value, defaultValue, DataManager.GetDecimal, DataManager.SetDecimal)
        {
            DataManager.InitializeDecimal(key, persistenceType, value);
            Load();
        }
    }
}
