/*
 * Holds a versioned list of countries as a Unity asset, each country with an ID, a name and a
 * region ID. ImportCsv appends one country without checking for duplicates. The version and the
 * entries are serialized private fields exposed through read-only properties.
 */
using System.Collections.Generic;
using UnityEngine;

public class CountryMaster : ScriptableObject
{
    [SerializeField] private int version;
    public int Version
    {
        get { return version; }
    }

    [SerializeField] private List<Country> countryList = new List<Country>();
    public List<Country> CountryList
    {
        get { return countryList; }
    }

    public void ImportCsv(Country country)
    {
        countryList.Add(country);
    }

    #region Serializable classes

    [System.Serializable]
    public class Country
    {
        [SerializeField] private int countryId;
        public int CountryId { get { return countryId; } }

        [SerializeField] private string countryName;
        public string CountryName { get { return countryName; } }

        [SerializeField] private int regionId;
        public int RegionId { get { return regionId; } }

        public Country(int countryId, string countryName, int regionId)
        {
            this.countryId = countryId;
            this.countryName = countryName;
            this.regionId = regionId;
        }
    }

    #endregion
}
