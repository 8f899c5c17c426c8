// Stand-in for the Unity engine's animation (UnityEngine): Animator accepts its calls, nothing moves.
namespace UnityEngine
{
    public class AnimationClip : Object
    {
    }

    public class Animator : Behaviour
    {
        public void CrossFade(string stateName, float normalizedTransitionDuration) { }
        public void SetLayerWeight(int layerIndex, float weight) { }
    }
}
