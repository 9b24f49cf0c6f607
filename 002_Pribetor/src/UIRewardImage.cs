/*
 * An empty component; UIRewardScene only uses it to toggle its GameObject.
 */
using UnityEngine;

public class UIRewardImage : MonoBehaviour
{
}
