/*
 * Scrolls a row of items sideways as a carousel, moving all of them each frame by a damped
 * velocity that drags, Next and Prev set. Each item's z holds its distance from the centre, and
 * Order makes nearer items later siblings so they draw on top. Once the motion dies out, the
 * nearest item snaps to the centre.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class FlowSlector : UIBehaviour, IDragHandler
{

    [SerializeField]
    private float Offset;

    [SerializeField]
    private float damp = 0.1f;

    [SerializeField]
    private List<GameObject> childGameObjectList;

    [SerializeField]
    private Button leftButton;

    [SerializeField]
    private Button rightButton;

    private float velocity;
    protected override void Start()
    {
        base.Start();
        int i = 0;

        foreach (GameObject g in childGameObjectList)
        {
            float x = i * Offset;
            ZMove(x, g.transform);
            ++i;
        }

        Order();
    }

    void Update()
    {
        // The row is pushed back when the last item is more than 100 left of centre or the first
        // more than 100 right. Each arrow button shows only while items lie beyond 50 in its
        // direction.
        var last = childGameObjectList[childGameObjectList.Count - 1];

        if (last.transform.localPosition.x < -100)
        {
            velocity = 10f;
        }

        rightButton.gameObject.SetActive(last.transform.localPosition.x > 50);

        var first = childGameObjectList[0];

        if (first.transform.localPosition.x > 100)
        {
            velocity = -10f;
        }

        leftButton.gameObject.SetActive(first.transform.localPosition.x < -50);

        // With damp 0.1, a velocity of 10 becomes 9, then 8.1, frame by frame, until it drops
        // below 0.5.
        velocity -= velocity * damp;

        var moveTo = velocity;

        if (Mathf.Abs(velocity) < 0.5f)
        {
            // Shifts every item by minus the x nearest zero, so positions -30 and 170 move by 30
            // to 0 and 200.
            moveTo = -childGameObjectList.Select(g => g.transform.localPosition.x).OrderBy(x => x < 0 ? -x : x).First();
            velocity = 0f;
        }

        MoveUpdate(moveTo);

    }

    private void MoveUpdate(float d)
    {
        foreach (GameObject g in childGameObjectList)
        {
            float pos = g.transform.localPosition.x + d;
            ZMove(pos, g.transform);
        }
        Order();
    }

    private void Order()
    {
        var sorted = childGameObjectList.Select(c => c.transform).OrderByDescending(c => c.localPosition.z);
        for (int i = 0; i < sorted.Count(); ++i)
        {
            sorted.ElementAt(i).SetSiblingIndex(i);
        }
    }

    private void ZMove(float x, Transform t)
    {
        t.localPosition = new Vector3(x, 0, !(x < 0) ? x : -x);
    }

    public void OnDrag(PointerEventData e)
    {
        velocity = e.delta.x;
    }

    public void Next()
    {
        velocity = -13f;
    }

    public void Prev()
    {
        velocity = 13f;
    }

    void OnGUI()
    {
        GUILayout.Label("v=" + velocity);
    }
}
