/*
 * Declares a singleton component that has no fields or methods.
 */
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class MasterDataManager : SingletonMonoBehaviour<MasterDataManager> {





}
