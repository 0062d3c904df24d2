/*
 * Holds a renderer and a pet controller reference; Start does nothing.
 */
using UnityEngine;

[System.Serializable]
public class RandomColor : MonoBehaviour {
	public Renderer ObjectRenderer;
	public PetController PetControl;
	
	public virtual void Start () {
	
	}
}
