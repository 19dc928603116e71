// Stand-in for UnityEngine.Animator: plain state (current state per layer, float parameters, IK goals, root and body pose) that callers set and read; nothing animates.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<int, float> m_Floats = new Dictionary<int, float>();
        private readonly Dictionary<int, bool> m_Bools = new Dictionary<int, bool>();
        private readonly Dictionary<int, int> m_Ints = new Dictionary<int, int>();
        private readonly Dictionary<int, AnimatorStateInfo> m_States = new Dictionary<int, AnimatorStateInfo>();
        private readonly Vector3[] m_IKPositions = new Vector3[4];
        private readonly float[] m_IKWeights = new float[4];
        private readonly Vector3[] m_IKHintPositions = new Vector3[4];
        private readonly float[] m_IKHintWeights = new float[4];

        /// <summary>The hash Unity gives names: CRC-32 of the UTF-8 bytes.</summary>
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? string.Empty))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return (int)~crc;
        }

        public Avatar avatar { get; set; }
        public float speed { get; set; } = 1f;
        public float humanScale { get; set; } = 1f;
        public float playbackTime { get; set; }
        public int layerCount { get; set; } = 1;
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public Vector3 deltaPosition { get; set; }
        public Quaternion deltaRotation { get; set; } = Quaternion.identity;
        public Vector3 targetPosition { get; set; }
        public Quaternion targetRotation { get; set; } = Quaternion.identity;
        public Vector3 pivotPosition { get; set; }
        public float pivotWeight { get; set; }
        public float feetPivotActive { get; set; }
        public float gravityWeight { get; set; }
        public bool stabilizeFeet { get; set; }
        public float leftFeetBottomHeight { get; set; }
        public float rightFeetBottomHeight { get; set; }
        public bool linearVelocityBlending { get; set; }

        public Vector3 rootPosition { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rootRotation { get { return transform.rotation; } set { transform.rotation = value; } }
        /// <summary>
        /// Here body position and rotation are the transform, the same as the root. In Unity they
        /// describe the body's center of mass.
        /// </summary>
        public Vector3 bodyPosition { get { return transform.position; } set { transform.position = value; } }
        public Quaternion bodyRotation { get { return transform.rotation; } set { transform.rotation = value; } }

        /// <summary>Moves the parameter towards value, reaching it over dampTime.</summary>
        public void SetFloat(int id, float value, float dampTime, float deltaTime)
        {
            float current = GetFloat(id);
            m_Floats[id] = dampTime <= 0f ? value : current + (value - current) * Mathf.Clamp01(deltaTime / dampTime);
        }
        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
        public void SetBool(int id, bool value) { m_Bools[id] = value; }
        public float GetFloat(int id) { float v; return m_Floats.TryGetValue(id, out v) ? v : 0f; }
        public void SetInteger(int id, int value) { m_Ints[id] = value; }
        /// <summary>A trigger is a bool parameter that stays set until reset, as no state machine consumes it here.</summary>
        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
        public void SetTrigger(int id) { m_Bools[id] = true; }

        public void CrossFade(int stateHashName, float transitionDuration, int layer, float normalizedTime)
        {
            // The state switches at once and transitionDuration is ignored; Unity blends into the
            // new state over that time.
            if (layer < 0) layer = 0;
            m_States[layer] = new AnimatorStateInfo(stateHashName, float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime);
        }
        public void CrossFadeInFixedTime(int stateHashName, float transitionDuration, int layer, float fixedTime)
        {
            // fixedTime is ignored and the state starts at 0; Unity starts it that many seconds
            // in.
            CrossFade(stateHashName, transitionDuration, layer, 0f);
        }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorStateInfo info;
            return m_States.TryGetValue(layerIndex, out info) ? info : default(AnimatorStateInfo);
        }
        /// <summary>No clips are known to the stand-in, so every layer plays none.</summary>
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) { return new AnimatorClipInfo[0]; }

        /// <summary>The stand-in has no humanoid rig: no bone has a transform.</summary>
        public Transform GetBoneTransform(HumanBodyBones humanBoneId) { return null; }

        /// <summary>
        /// Empty here, because this stub never does target matching and so has nothing to
        /// interrupt.
        /// </summary>
        public void InterruptMatchTarget(bool completeMatch) { }

        /// <summary>
        /// Nothing here writes these arrays, so every IK goal and hint reads a zero position and
        /// zero weight. Unity reports the goal's actual values.
        /// </summary>
        public Vector3 GetIKPosition(AvatarIKGoal goal) { return m_IKPositions[(int)goal]; }
        public float GetIKPositionWeight(AvatarIKGoal goal) { return m_IKWeights[(int)goal]; }
        public Vector3 GetIKHintPosition(AvatarIKHint hint) { return m_IKHintPositions[(int)hint]; }
        public float GetIKHintPositionWeight(AvatarIKHint hint) { return m_IKHintWeights[(int)hint]; }
    }

    public struct AnimatorStateInfo
    {
        private readonly int m_Hash;
        private readonly float m_NormalizedTime;

        public AnimatorStateInfo(int hash, float normalizedTime) { m_Hash = hash; m_NormalizedTime = normalizedTime; }

        public int fullPathHash { get { return m_Hash; } }
        /// <summary>The state's length in seconds: 0, as the stand-in knows no clips.</summary>
        public float length { get { return 0f; } }
        public bool IsName(string name) { return Animator.StringToHash(name) == m_Hash; }
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; set; }
    }

    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public class Avatar : Object
    {
    }

    public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }

    public enum AvatarIKHint { LeftKnee, RightKnee, LeftElbow, RightElbow }

    public enum HumanBodyBones
    {
        Hips, LeftUpperLeg, RightUpperLeg, LeftLowerLeg, RightLowerLeg, LeftFoot, RightFoot, Spine, Chest,
        Neck, Head, LeftShoulder, RightShoulder, LeftUpperArm, RightUpperArm, LeftLowerArm, RightLowerArm,
        LeftHand, RightHand, LeftToes, RightToes, LeftEye, RightEye, Jaw, LastBone = 54
    }
}
