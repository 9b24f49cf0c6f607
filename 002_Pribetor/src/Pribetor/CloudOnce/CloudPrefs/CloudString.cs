/*
 * Wraps a string as a PersistentValue backed by DataManager's string getter and setter. Each
 * constructor initializes the key in DataManager and then calls Load.
 */
using Pribetor.CloudOnce.Internal;


namespace Pribetor.CloudOnce.CloudPrefs
{
    public sealed class CloudString : PersistentValue<string>
    {
        /// <summary>
        /// The only overload whose persistence type is optional, defaulting to
        /// PersistenceType.Latest. Its value defaults to an empty string rather than null.
        /// </summary>
        public CloudString(string key, PersistenceType persistenceType = PersistenceType.Latest, string value = "") : base(key, persistenceType, value, value, DataManager.GetString, DataManager.SetString)
        {
            DataManager.InitializeString(key, persistenceType, value);
            Load();
        }

        public CloudString(string key, PersistenceType persistenceType, string value, string defaultValue) : base(key, persistenceType, value, defaultValue, DataManager.GetString, DataManager.SetString)
        {
            DataManager.InitializeString(key, persistenceType, value);
            Load();
        }
    }
}
