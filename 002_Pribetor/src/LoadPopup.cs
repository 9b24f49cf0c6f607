using UnityEngine;

/// <summary>
/// Holds no behaviour; the prefab is only shown.
/// </summary>
public class LoadPopup : MonoBehaviour {

    // Use this for initialization
    void Start () {
    }
}
