/*
 * Drives a pair of sliders as one gauge. SetSliderValue writes the same value to every slider, and
 * Start resets them all to 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class SquareGauge : MonoBehaviour
{
	[SerializeField]
	private Slider[] slider = new Slider[2];

	[SerializeField]
	private int maxValue = 8;

	private void Start()
	{
		SetSliderValue(0);
	}

	private void SetMaxValue()
	{
		for(int cnt=0;cnt<slider.Length;cnt++)
		{
			slider[cnt].maxValue = maxValue;
		}
	}

	
	public void SetSliderValue(int value)
	{
		for(int cnt=0;cnt<slider.Length;cnt++)
		{
		
			slider[cnt].value = value;	
		}
	}
}
