using Pribetor.CloudOnce.Internal;


namespace Pribetor.CloudOnce.CloudPrefs
{
    /// <summary>
    /// Int view over PersistentCurrency. These members use new, not override, so a reference typed
    /// as the base class returns the uncast base values.
    /// </summary>
    public sealed class CloudCurrencyInt : PersistentCurrency
    {
        /// <summary>
        /// Instantiates a new instance of the <see cref="CloudCurrencyInt"/> class.
        /// </summary>
        public CloudCurrencyInt(string key, int defaultValue = default(int), bool allowNegative = default(bool)) : base(key, defaultValue, allowNegative)
        {
            DataManager.InitializeCurrency(key);
            Load();
        }

        /// <summary>
        /// Gets the additions.
        /// </summary>
        public new int Additions
        {
            get
            {
                // The cast assumes the total fits in an int.
                return (int)base.Additions;
            }
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public new int Value
        {
            get
            {
                return (int)base.Value;
            }
            set
            {
                // The int is widened to the base type when stored, and narrowed again when read
                // above.
                base.Value = value;
            }
        }

        /// <summary>
        /// Gets the subtractions.
        /// </summary>
        public new int Subtractions
        {
            get
            {
                return (int)base.Subtractions;
            }
        }

        /// <summary>
        /// Gets the default value.
        /// </summary>
        public new int DefaultValue
        {
            get
            {
                return (int)base.DefaultValue;
            }
        }
    }
}
