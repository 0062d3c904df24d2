using UnityEngine;

/// <summary>
/// Sets up the extras buttons each time they are shown. The Facebook like rewards once, so its
/// button hides once StoreGUI.FacebookLike has saved the FacebookButton key.
/// </summary>
[System.Serializable]
public class ExtrasController : MonoBehaviour {

	public GameObject FacebookButton;

	public virtual void SetUpButtons()
	{
		if (PlayerPrefs.GetInt("FacebookButton") == 1)
		{
			FacebookButton.SetActiveRecursively(false);
		}
	}
}
