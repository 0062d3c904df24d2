using UnityEngine;

/// instantiate a object which has this script and assign the canvas(GameObject) which you want to capture
public class TakeScreenshot : MonoBehaviour {

    public GameObject target;
    private int screenshotCount;

	private void ScreenShot() {
		// The file name is fixed, so each capture replaces the previous one.
		string ssPath = Application.persistentDataPath + "/screenshot1.png";
		print (ssPath);
		Application.CaptureScreenshot (ssPath);
        target.SendMessage("DisplayImage", screenshotCount);
    }
}
