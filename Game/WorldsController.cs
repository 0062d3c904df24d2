/*
 * Each frame, resets every indicator to IndicatorImage[0]. It then gives IndicatorImage[1] to the
 * indicator whose band holds WorldSlider's scroll position and publishes that index in the static
 * selection.
 */
using UnityEngine;

[System.Serializable]
public class WorldsController : MonoBehaviour {

	public UIScrollList WorldSlider;
	public Renderer[] Indicators;
	public Texture2D[] IndicatorImage;

	private float segment;
	[System.NonSerialized]
	public static int selection;

	public WorldsController()
	{
	}

	public virtual void Start()
	{
        // Bands are 1/Indicators.Length wide. With four indicators, a position of 0.6 is above 0.5
        // and at most 0.75, so indicator 2 lights and selection becomes 2.
        segment = 1.0f / Indicators.Length;
	}

	public virtual void Update()
	{
		float scrollPosition = WorldSlider.ScrollPosition;
		ResetIndicators();
	        // Any position at or below the first band, negatives included, picks 0. Four bands are
	        // tested, and when none match, selection keeps its last value.
	        if (scrollPosition <= segment)
		{
			Indicators[0].material.SetTexture("_MainTex", IndicatorImage[1]);
			selection = 0;
		}
		if ((scrollPosition > segment) && (scrollPosition <= segment * 2))
		{
			Indicators[1].material.SetTexture("_MainTex", IndicatorImage[1]);
			selection = 1;
		}
		if ((scrollPosition > segment * 2) && (scrollPosition <= segment * 3))
		{
			Indicators[2].material.SetTexture("_MainTex", IndicatorImage[1]);
			selection = 2;
		}
		if ((scrollPosition > segment * 3) && (scrollPosition <= segment * 4))
		{
			Indicators[3].material.SetTexture("_MainTex", IndicatorImage[1]);
			selection = 3;
		}
	}

	public virtual void ResetIndicators()
	{
		for (int i = 0 ; i < Indicators.Length ; i++)
		{
			Indicators[i].material.SetTexture("_MainTex", IndicatorImage[0]);
		}
	}
}
