// Stand-in for Unity's Animator: keeps the triggers set and the state last asked for, animates nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private HashSet<int> triggers = new HashSet<int>();
        private int stateHash;

        /// <summary>A stable hash of the name (FNV-1a), the id used for states and parameters.</summary>
        public static int StringToHash(string name)
        {
            unchecked
            {
                uint hash = 2166136261;
                foreach (char c in name)
                {
                    hash = (hash ^ c) * 16777619;
                }
                return (int)hash;
            }
        }

        public void CrossFade(int stateHashName, float normalizedTransitionDuration)
        {
            stateHash = stateHashName;
        }

        public void SetTrigger(string name)
        {
            triggers.Add(StringToHash(name));
        }
    }
}
