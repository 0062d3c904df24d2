/*
 * Saves a PNG of the full screen to SavedScreen.png in persistentDataPath, overwriting any earlier
 * file. Run UploadPNG as a coroutine, because it waits for the end of the frame before ReadPixels.
 */
using UnityEngine;
using System.Collections;
using System.IO;

[System.Serializable]
public class UploadScreenshot : MonoBehaviour {

	public UploadScreenshot()
	{
	}

	public virtual IEnumerator UploadPNG()
	{
		yield return new WaitForEndOfFrame();
		int width = Screen.width;
		int height = Screen.height;
		Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		tex.Apply();
		byte[] bytes = tex.EncodeToPNG();
		Destroy(tex);
		File.WriteAllBytes(Application.persistentDataPath + "/SavedScreen.png", bytes);
	}
}
