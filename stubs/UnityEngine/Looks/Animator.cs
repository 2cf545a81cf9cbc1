// Stand-in for UnityEngine's Animator (current state name and parameters; nothing is animated).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private string state;
        private Dictionary<string, float> parameters;
        private int owner;

        // A copy made by Instantiate starts afresh, as in Unity: no state, no parameters.
        private Dictionary<string, float> Parameters
        {
            get
            {
                Own();
                return parameters;
            }
        }

        private void Own()
        {
            if (owner != GetInstanceID())
            {
                owner = GetInstanceID();
                state = null;
                parameters = new Dictionary<string, float>();
            }
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Own();
            state = stateName;
        }

        public void PlayInFixedTime(string stateName, int layer = -1, float fixedTime = float.NegativeInfinity)
        {
            Play(stateName, layer);
        }

        public void SetTrigger(string name)
        {
            Parameters[name] = 1f;
        }

        public void SetBool(string name, bool value)
        {
            Parameters[name] = value ? 1f : 0f;
        }

        public void SetFloat(string name, float value)
        {
            Parameters[name] = value;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Own();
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
