/*
 * Drives a row of page indicators for a scrolling level list. Each frame it resets every indicator
 * to the idle texture, lights the one whose slice of the 0 to 1 scroll range holds the current
 * position, and stores that index in the static selection. UpdateButtons broadcasts a refresh to
 * the level panel.
 */
using UnityEngine;

[System.Serializable]
public class LevelsController : MonoBehaviour {
	public UIScrollList LevelSlider;
	public Renderer[] Indicators;
	public Texture2D[] IndicatorImage;
	public GameObject LevelPanel;
	float segment;
	[System.NonSerialized]
	public static int selection;
		
	public virtual void Start(){
		// With 4 indicators each slice is 0.25, so a scroll position of 0.6 falls in (0.5, 0.75]
		// and picks index 2.
		segment = 1.0f / Indicators.Length;
	}
	
	public virtual void Update() {
      float scrollPosition = LevelSlider.ScrollPosition;
        ResetIndicators();
        // Each segment lights its own indicator and selects it, whatever the number of indicators.
        if(scrollPosition <= segment) {
	    	Indicators[0].material.SetTexture("_MainTex", IndicatorImage[1]);
            selection = 0;
        }
        if(scrollPosition > segment && scrollPosition <= segment*2) {
            Indicators[1].material.SetTexture("_MainTex", IndicatorImage[1]);
            selection = 1;
        }
        for (int i=2;i<Indicators.Length; i++){
            if(scrollPosition > segment*i && scrollPosition <= segment*(i+1)) {
                Indicators[i].material.SetTexture("_MainTex", IndicatorImage[1]);
                selection = i;
            }
        }
	}
		
	public virtual void ResetIndicators(){
		for (int i=0;i<Indicators.Length; i++){
			Indicators[i].material.SetTexture("_MainTex", IndicatorImage[0]);
		}
	}
	
	
	public virtual void UpdateButtons(){
		LevelPanel.BroadcastMessage("UpdateButton");
	}

}
