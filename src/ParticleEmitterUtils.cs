/*
 * Detaches a particle emitter from its parent and stops new emission. Its animator then destroys
 * it once the remaining particles are gone.
 */
using UnityEngine;

public static class ParticleEmitterUtils
{
	public static void Detach(this ParticleEmitter emitter)
	{
		if (emitter)
		{
			emitter.transform.parent = null;
			emitter.GetComponent<ParticleAnimator>().autodestruct = true;
			emitter.emit = false;
		}
	}
}
