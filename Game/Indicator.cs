/*
 * Unity component that, when the fire button or left mouse button is released, spawns the FX
 * object at its own position, turns off emission on its listed particle emitters and destroys its
 * GameObject after a delay.
 */
using UnityEngine;

[System.Serializable]
public class Indicator : MonoBehaviour
{
	public Transform PointerMesh;
	public LayerMask layerMask;
	public Color IndicatorColor;
	public float NewSize = 3f;
	public float DefaultSize = 2f;
	public GameObject Pet;
	private float CurrentSize;
	public Transform FX;
	public ParticleEmitter[] particleEffect;

	public void Start()
	{

	}

	public void ChangeSize()
	{

	}

	public void Reset()
	{
		print("---INDICATOR RESET---");
	}

	public void Update()
	{
		if (Input.GetButtonUp("Fire1") || Input.GetMouseButtonUp(0))
		{
			// The 0.75-second delay keeps the object alive briefly after release.
			Destroy(this.gameObject, 0.75f);

			Instantiate(FX, transform.position, Quaternion.identity);

			// Setting emit to false stops new particles.
			for (int i = 0; i < particleEffect.Length; i++)
				particleEffect[i].emit = false;
		}
	}

	public void Main()
	{

	}
}
