/*
 * Plays the GameObject's default Animation as soon as the component starts.
 */
using UnityEngine;

[System.Serializable]
public class AnimationForcePlay : MonoBehaviour {

        public AnimationForcePlay()
        {
        }

        public virtual void Start()
        {
                animation.Play();
        }
}
