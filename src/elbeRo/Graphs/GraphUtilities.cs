/*
 * Helpers shared by graph objects: hashing names with Unity's animator hash, and picking the next
 * node from a list of transitions.
 */
namespace elbeRo.Graphs
{
    using System.Collections.Generic;
    using UnityEngine;

    public class GraphUtilities
    {
        //----------------------------------------------------------------------
        public static int StringToHash(string uniqueName)
        {
            return Animator.StringToHash(uniqueName);
        }

        //----------------------------------------------------------------------
        public static INode ValidateTransitions(IList<ITransition> transitions)
        {
            INode nextNode = null;
            // Scans in list order. The first transition that is not muted, passes Validate and
            // yields a non-null next node wins, gets OnTransitioned and ends the scan. If none
            // qualifies, the result is null. Solo is not consulted.
            for (int i = 0, count = transitions.Count; i < count; ++i)
            {
                ITransition transition = transitions[i];
                if (transition.Mute == false)
                {
                    if (transition.Validate() == true)
                    {
                        nextNode = transition.GetNextNode();

                        if (nextNode != null)
                        {
                            transition.OnTransitioned();
                            break;
                        }
                    }
                }
            }
            return nextNode;
        }
    }
}
