/*
 * Plays the object's animation clips in random order forever, cross-fading from one to the next.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimatedRider : MonoBehaviour
{
	// Use this for initialization
	protected void Start()
    {
        useGUILayout = false;
        StartCoroutine(animate());
	}

    private IEnumerator animate()
    {
        // The states are copied into a list once so they can be indexed at random and searched
        // with Exists.
        List<AnimationState> states = new List<AnimationState>();
        foreach (AnimationState state in animation)
        {
            states.Add(state);
        }

        while (true)
        {
            AnimationState state = null;
            do
            {
                // The pick is rerolled while it is already enabled and some other state is not, so
                // a different clip is normally chosen. If every state is enabled, the first pick
                // stands. With no states, indexing the empty list throws.
                state = states[UnityEngine.Random.Range(0, states.Count)];
            } while (state.enabled && states.Exists(s => !s.enabled));

            animation.CrossFade(state.name, 1.5f);
            // Waiting 85% of the clip length starts the next 1.5 s cross-fade before the current
            // clip ends.
            yield return new WaitForSeconds(state.length * 0.85f);
        }
    }
}
