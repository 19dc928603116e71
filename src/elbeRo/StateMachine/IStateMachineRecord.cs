using System;
using elbeRo.StateMachine.Parameters;
using elbeRo.Database;
using elbeRo.Serialization;

namespace elbeRo.StateMachine
{
    /// <summary>
    /// Defines the interface for a record that is serialized. This record is being deserialized and
    /// is needed in order to instantiate the state-machine. Attaching this record to a state machine
    /// controller is possible by using the structured parameters.
    /// <seealso cref="IStateMachineController"/>
    /// </summary>
    public interface IStateMachineRecord : ISerializedUnique
    {
        /// <summary>
        /// Gets the current state's hash.
        /// </summary>
        int CurrentStateUniqueHash { get; }

        /// <summary>
        /// Gets an array of all parameters.
        /// </summary>
        ParameterRecord[] Parameters { get; }

        /// <summary>
        /// Sets the current state.
        /// </summary>
        void SetState(IState state);

        /// <summary>
        /// Synchronizes the record with the state machine controller.
        /// </summary>
        void SynchronizeParameters(IStateMachineController statemachineController);

        /// <summary>
        /// Returns the serialized ParameterRecord, not the live IStateMachineParameter that the
        /// controller hands out.
        /// </summary>
        ParameterRecord GetParameterAt(int index);
        IStateMachineController GetController();

        /// <summary>
        /// Parameters can be looked up by name or by int hash, and the typed accessors below take
        /// the same two keys.
        /// </summary>
        ParameterRecord FindParameter(string name);
        ParameterRecord FindParameter(int hash);
        void Reset();

        /// <summary>
        /// These mirror the controller's typed accessors, except that there is no trigger setter.
        /// Unity types are written fully qualified because this file does not import UnityEngine.
        /// </summary>
        void SetInt(string name, int value);
        void SetInt(int hash, int value);
        int GetInt(string name);
        int GetInt(int hash);

        void SetBool(string name, bool value);
        void SetBool(int hash, bool value);
        bool GetBool(string name);
        bool GetBool(int hash);

        void SetFloat(string name, float value);
        void SetFloat(int hash, float value);
        float GetFloat(string name);
        float GetFloat(int hash);

        void SetString(string name, string value);
        void SetString(int hash, string value);
        string GetString(string name);
        string GetString(int hash);

        void SetColor(string name, UnityEngine.Color value);
        void SetColor(int hash, UnityEngine.Color value);
        UnityEngine.Color GetColor(string name);
        UnityEngine.Color GetColor(int hash);

        void SetVector2(string name, UnityEngine.Vector2 value);
        void SetVector2(int hash, UnityEngine.Vector2 value);
        UnityEngine.Vector2 GetVector2(string name);
        UnityEngine.Vector2 GetVector2(int hash);

        void SetVector3(string name, UnityEngine.Vector3 value);
        void SetVector3(int hash, UnityEngine.Vector3 value);
        UnityEngine.Vector3 GetVector3(string name);
        UnityEngine.Vector3 GetVector3(int hash);

        void SetQuaternion(string name, UnityEngine.Quaternion value);
        void SetQuaternion(int hash, UnityEngine.Quaternion value);
        UnityEngine.Quaternion GetQuaternion(string name);
        UnityEngine.Quaternion GetQuaternion(int hash);

        void SetObject(string name, UnityEngine.Object value);
        void SetObject(int hash, UnityEngine.Object value);
        UnityEngine.Object GetObject(string name);
        UnityEngine.Object GetObject(int hash);

        /// <summary>
        /// Stores any object, so value types passed here are boxed.
        /// </summary>
        void SetInstance(string name, object value);
        void SetInstance(int hash, object value);
        object GetInstance(string name);
        object GetInstance(int hash);
    }
}
