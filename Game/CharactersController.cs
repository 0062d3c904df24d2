using UnityEngine;

[System.Serializable]
public class CharactersController : MonoBehaviour {

	public UIScrollList CharacterSlider;
	public Renderer[] Indicators;
	public Texture2D[] IndicatorImage;

	private float segment;
	// The hero under the list: 0 Shara, 1 Snubbs, 2 Stig, 3 Gongo, 4 Tiko, 5 Zira.
	[System.NonSerialized]
	public static int selection;

	public virtual void Start()
	{
		// Splits the scroll range 0..1 into equal bands, one per hero.
		segment = 1.0f / Indicators.Length;
	}

	public virtual void Update()
	{
		selection = Mathf.Clamp(Mathf.CeilToInt(CharacterSlider.ScrollPosition / segment) - 1, 0, Indicators.Length - 1);
		for (int i = 0 ; i < Indicators.Length ; i++)
		{
			Indicators[i].material.SetTexture("_MainTex", IndicatorImage[i == selection ? 1 : 0]);
		}
	}

	public virtual void CharacterSelected()
	{
		PlayerPrefs.SetInt("Character", selection);
	}
}
