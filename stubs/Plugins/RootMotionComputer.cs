// Stand-in for Mixamo's RootMotionComputer plug-in script, written from its callers: it measures how far the
// root bone "Hips" travels in the playing clips each frame, weighted by each state's weight, in the character's
// own space.
using System.Collections.Generic;
using UnityEngine;

public enum RootMotionComputationMode
{
    ZTranslation,
    XZTranslation
}

public class RootMotionComputer : MonoBehaviour
{
    public bool applyMotion = true;
    public bool isManagedExternally;
    public RootMotionComputationMode computationMode = RootMotionComputationMode.ZTranslation;
    public Vector3 deltaPosition;
    Transform hips;
    Dictionary<AnimationState, float> lastTimes = new Dictionary<AnimationState, float>();

    public void Initialize()
    {
        hips = transform.Find("Hips");
    }

    public void ComputeRootMotion()
    {
        Dictionary<AnimationState, float> times = new Dictionary<AnimationState, float>();
        deltaPosition = Vector3.zero;
        foreach (AnimationState state in animation)
        {
            if (!state.enabled) continue;
            times[state] = state.time;
            float last;
            if (!lastTimes.TryGetValue(state, out last)) last = 0;
            Vector3 travel = HipsAt(state.clip, state.time) - HipsAt(state.clip, last);
            // A loop that wrapped: the travel to the clip's end, then from its start, with no jump back.
            if (state.time < last) travel += HipsAt(state.clip, state.length) - HipsAt(state.clip, 0);
            deltaPosition += travel * state.weight;
        }
        lastTimes = times;
        deltaPosition.y = 0;
        if (computationMode == RootMotionComputationMode.ZTranslation) deltaPosition.x = 0;
    }

    Vector3 HipsAt(AnimationClip clip, float time)
    {
        Vector3 pose = hips.localPosition;
        clip.SampleAnimation(gameObject, time);
        Vector3 sampled = hips.localPosition;
        hips.localPosition = pose;
        return sampled;
    }
}
