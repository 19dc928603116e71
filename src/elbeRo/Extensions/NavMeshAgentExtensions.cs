using UnityEngine;
using UnityEngine.AI;

namespace elbeRo.Extensions
{
    /// <summary>
    /// Extension methods for navigation mesh agents.
    /// </summary>
    public static class NavMeshAgentExtensions
    {
        /// <summary>
        /// The turning speed, in degrees per second, that would bring the agent's forward axis
        /// onto its desired velocity in responseTime seconds (signed about the up axis: positive
        /// turns right). Zero while the agent wants to stand still.
        /// </summary>
        public static float GetWeightedAngularVelocity(this NavMeshAgent agent, float responseTime)
        {
            Vector3 desired = agent.desiredVelocity;
            desired.y = 0f;
            if (desired.sqrMagnitude < 1e-6f)
                return 0f;

            Vector3 forward = agent.transform.forward;
            forward.y = 0f;
            float angle = Vector3.Angle(forward, desired);
            if (Vector3.Cross(forward, desired).y < 0f)
                angle = -angle;

            return responseTime > 0f ? angle / responseTime : angle;
        }
    }
}
