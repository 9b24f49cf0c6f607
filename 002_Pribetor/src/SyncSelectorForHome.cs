/*
 * Shows a set of objects only while the home scroll view is at rest, and shows next/previous
 * buttons by which snap moves are possible. Update acts only when the view switches between moving
 * and stopped. OnSnap reads the ScrollSnap's state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Mobcast.Coffee.UI;

/// <summary>
/// スナップ連動オブジェクト.
/// </summary>
public class SyncSelectorForHome : MonoBehaviour
{
    [SerializeField]
    private ScrollRect selector;
    [SerializeField]
    private List<GameObject> gameObjectList;
    [SerializeField]
    private GameObject nextButtonObject;
    [SerializeField]
    private GameObject prevButtonObject;

    //セレクタの停止状態
    private bool isStopPrefState;

    private void Update()
    {
        var isStop = (selector.velocity.magnitude <= 0);

        // Objects are toggled only when the stopped state changes. isStopPrefState starts false,
        // so the first stopped frame shows them.
        if (isStopPrefState == isStop)
        {
            return;
        }

        isStopPrefState = isStop;

        //  スナップ状態に連動して動かすオブジェクトのセット
        foreach (var gameObject in gameObjectList)
        {
            gameObject.SetActive(isStop);
        }
    }

    /// <summary>
    /// スナップが変わった時の処理.
    /// </summary>
    public void OnSnap(ScrollSnap snap)
    {
        // Both buttons are cleared first, then re-shown from canNextSnap and canPrevSnap.
        nextButtonObject.SetActive(false);
        prevButtonObject.SetActive(false);
        nextButtonObject.SetActive(snap.canNextSnap);
        prevButtonObject.SetActive(snap.canPrevSnap);
    }
}
