/*
 * Plays the opening of a screen. Awake flattens this object to zero height and turns the listed
 * objects edge-on about Y. CoZoomY then enables the light animator, destroys its object one second
 * later, and grows the height back over about ten frames. Last, it turns the listed objects
 * face-on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ModeSelectSceneOpener : MonoBehaviour
{
    [SerializeField]
    Animator lightAnimator;

    [SerializeField]
    List<GameObject> hideList;

    private void Awake()
    {
        lightAnimator.enabled = false;
        transform.localScale = new Vector3(1, 0, 1);
        foreach (var go in hideList)
        {
            go.transform.localEulerAngles = new Vector3(0, 90, 0);
        }
    }

    private void Start()
    {
        StartCoroutine(CoZoomY());
    }

    IEnumerator CoZoomY()
    {
        yield return new WaitForSeconds(0.2f);
        lightAnimator.enabled = true;
        Destroy(lightAnimator.gameObject, 1f);
        yield return new WaitForSeconds(0.5f);
        // Float steps of 0.1 may stop just short of 1, so the scale is set to exactly one
        // afterward.
        for (float i = 0; i <= 1; i += 0.1f)
        {
            transform.localScale = new Vector3(1, i, 1);
            yield return null;
        }

        transform.localScale = Vector3.one;
        yield return null;

        foreach (var go in hideList)
        {
            go.transform.localEulerAngles = new Vector3(0, 0, 0);
        }
    }

}
