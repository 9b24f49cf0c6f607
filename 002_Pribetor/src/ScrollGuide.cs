/*
 * Colours the page indicator that matches the snap control's index with onColor and the rest with
 * offColor, repainting only when the polled index changes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Mobcast.Coffee.UI;

public class ScrollGuide : MonoBehaviour
{
	[SerializeField]
	private ScrollSnap snap;

    [SerializeField]
    private List<Image> imageList;

    [SerializeField]
    private Color onColor;

    [SerializeField]
    private Color offColor;

    int prevIndex = -1;

    private void Start()
    {
		AllOff();
	}
    private void Update()
    {
		if(prevIndex != snap.snapIndex)
        {
			prevIndex = snap.snapIndex;
			AllOff();
			IdxOn(prevIndex);
		}
	}

	void AllOff()
    {
		foreach (var image in imageList)
        {
			image.color = offColor;
        }
    }

	void IdxOn(int idx)
    {
		// An index outside the list, such as -1, leaves every image in offColor.
		if (idx >= imageList.Count || idx < 0) return;
		imageList[idx].color = onColor;
    }

	public void AddImage(Image image)
    {
		imageList.Add(image);
    }
}
