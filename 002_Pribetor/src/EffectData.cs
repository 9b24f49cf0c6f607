/*
 * Serializable pairing of an effect id with the prefab used for that effect.
 */
using UnityEngine;

[System.Serializable]
public class EffectData
{
	public int effectId;
	public GameObject prefab;
}
