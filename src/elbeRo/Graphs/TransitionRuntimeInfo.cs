/*
 * Holds runtime transition data as Animator string hashes. IsName and IsUserName hash the given
 * string and compare the result with the stored field.
 */
namespace elbeRo.Graphs
{
    using UnityEngine;

    public struct TransitionRuntimeInfo
    {
        public int nameHash;
        public int userName;
        public float normalizedTime;

        public bool IsName(string name)
        {
            return Animator.StringToHash(name) == nameHash;
        }

        public bool IsUserName(string name)
        {
            return Animator.StringToHash(name) == userName;
        }
    }
}
