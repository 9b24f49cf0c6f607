using Pribetor.CloudOnce.Internal;


namespace Pribetor.CloudOnce.CloudPrefs
{
    /// <summary>
    /// Currency held under a key. It takes no persistence type, and only the key is registered.
    /// </summary>
    public sealed class CloudCurrencyFloat : PersistentCurrency
    {
        /// <summary>
        /// Instantiates a new instance of the <see cref="CloudCurrencyFloat"/> class.
        /// </summary>
        public CloudCurrencyFloat(string key, float defaultValue = default(float), bool allowNegative = default(bool)) : base(key, defaultValue, allowNegative)
        {
            // Registration comes first, then Load.
            DataManager.InitializeCurrency(key);
            Load();
        }
    }
}
