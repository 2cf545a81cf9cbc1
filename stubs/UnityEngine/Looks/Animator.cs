// Stand-in for UnityEngine's Animator (current state name and parameters; nothing is animated).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // Runtime state: a copy made by Instantiate starts afresh, as in Unity.
        [System.NonSerialized]
        private string state;
        [System.NonSerialized]
        private Dictionary<string, float> parameters = new Dictionary<string, float>();

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            state = stateName;
        }

        public void PlayInFixedTime(string stateName, int layer = -1, float fixedTime = float.NegativeInfinity)
        {
            Play(stateName, layer);
        }

        public void SetTrigger(string name)
        {
            parameters[name] = 1f;
        }

        public void SetBool(string name, bool value)
        {
            parameters[name] = value ? 1f : 0f;
        }

        public void SetFloat(string name, float value)
        {
            parameters[name] = value;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(state);
        }
    }

    public struct AnimatorStateInfo
    {
        private readonly string state;

        internal AnimatorStateInfo(string state)
        {
            this.state = state;
        }

        // Takes the state's name or its "Layer.Name" path on the base layer.
        public bool IsName(string name)
        {
            return state != null && (name == state || name == "Base Layer." + state);
        }
    }
}
