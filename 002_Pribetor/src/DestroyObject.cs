/*
 * Destroys its own GameObject, either at once or after a given number of seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class DestroyObject : MonoBehaviour
{

    public void DestroyGameObject()
    {
        Destroy(this.gameObject);
    }

    public void DestroyGameObjectForTime(float time)
    {
        Destroy(this.gameObject, time);
    }

}
