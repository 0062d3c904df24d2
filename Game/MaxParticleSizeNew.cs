/*
 * Every frame, caps each live particle of the legacy emitter at maxSize.
 */
using UnityEngine;

[System.Serializable]
public class MaxParticleSizeNew : MonoBehaviour {
	public float maxSize = 20;

	public virtual void Update () {
		Particle[] particles = particleEmitter.particles;
		for(int i=0;i<particleEmitter.particleCount;i++){
			if(particles[i].size>maxSize)
				particles[i].size = maxSize;
		}
		// The edited array has to be assigned back for the new sizes to take effect.
		particleEmitter.particles = particles;
	}
}
