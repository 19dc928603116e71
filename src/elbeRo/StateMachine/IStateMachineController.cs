using System;
using UnityEngine;
using elbeRo.Graphs;
using elbeRo.StateMachine.Parameters;
using Debug = elbeRo.Debugging.AltaroLog;
using elbeRo.Database;
using TypeReferences;
using elbeRo.Serialization;
using System.Collections.Generic;

namespace elbeRo.StateMachine
{
    /// <summary>
    /// Defines the interface of a state-machine controller.
    /// </summary>
    public interface IStateMachineController : IIdAsset, IGraphController
    {
        /// <summary>
        /// Gets the instance of the state machine.
        /// </summary>
        IStateMachine StateMachine { get; }
        /// <summary>
        /// Unlike the other members, this one is settable, so the runtime attached to a controller
        /// can be swapped. Readers should fetch it again instead of keeping an old reference.
        /// </summary>
        IStateMachineRuntime Runtime { get; set; }

        /// <summary>
        /// Gets the number of parameters used in the state machinbe.
        /// </summary>
        int ParameterCount { get; }

        /// <summary>
        /// Finds a parameter by name.
        /// </summary>
        IStateMachineParameter GetParameter(string name);

        /// <summary>
        /// Gets a parameter by index.
        /// </summary>
        IStateMachineParameter GetParameterAt(int index);

        /// <summary>
        /// Validates a parameter index.
        /// </summary>
        bool ValidateParameterIndex(int index);

        /// <summary>
        /// Initializes the parameters for the state machinbe.
        /// </summary>
        void InitializeParameters(ParameterRecord[] parameters);

        /// <summary>
        /// Returns a list of all parameters.
        /// </summary>
        List<IStateMachineParameter> GetParameters(ParameterType type);

        /// <summary>
        /// Returns a list of all parameters.
        /// </summary>
        List<IStateMachineParameter> GetParameters();

        /// <summary>
        /// Returns a list of all parameters and adds them to a result list.
        /// </summary>
        List<IStateMachineParameter> FindParameters(Predicate<IStateMachineParameter> predicate);

        /// <summary>
        /// Returns a serialized parameter by index.
        /// </summary>
        IStateMachineParameter GetSerializedParameter(int index);

        /// <summary>
        /// The string and int overloads reach the same parameter set, either by name or by id. Test
        /// presence here before relying on a typed getter.
        /// </summary>
        bool HasParameter(string parameterName);
        bool HasParameter(int id);
        /// <summary>
        /// Returns an int, unlike GetParameter, which returns the parameter object itself.
        /// </summary>
        int FindParameter(string parameterName);
        int FindParameter(int id);

        void SetBool(string name, bool value);
        void SetBool(int id, bool value);
        bool GetBool(string name);
        bool GetBool(int id);

        void SetFloat(string name, float value);
        void SetFloat(int id, float value);
        float GetFloat(string name);
        float GetFloat(int id);

        void SetInt(string name, int value);
        void SetInt(int id, int value);
        int GetInt(string name);
        int GetInt(int id);

        /// <summary>
        /// Triggers have only setters. There is no matching trigger getter on this interface.
        /// </summary>
        void SetTrigger(string name);
        void SetTrigger(int id);

        void SetString(string name, string value);
        void SetString(int id, string value);
        string GetString(string name);
        string GetString(int id);

        void SetVector2(string name, Vector2 value);
        void SetVector2(int id, Vector2 value);
        Vector2 GetVector2(string name);
        Vector2 GetVector2(int id);

        void SetVector3(string name, Vector3 value);
        void SetVector3(int id, Vector3 value);
        Vector3 GetVector3(string name);
        Vector3 GetVector3(int id);

        void SetQuaternion(string name, Quaternion value);
        void SetQuaternion(int id, Quaternion value);
        Quaternion GetQuaternion(string name);
        Quaternion GetQuaternion(int id);

        void SetColor(string name, Color value);
        void SetColor(int id, Color value);
        Color GetColor(string name);
        Color GetColor(int id);

        /// <summary>
        /// Only accepts UnityEngine.Object values. SetInstance below covers plain objects.
        /// </summary>
        void SetObject(string name, UnityEngine.Object value);
        void SetObject(int id, UnityEngine.Object value);
        UnityEngine.Object GetObject(string name);
        UnityEngine.Object GetObject(int id);

        /// <summary>
        /// Accepts any object, so value types passed here are boxed.
        /// </summary>
        void SetInstance(string name, object value);
        void SetInstance(int id, object value);
        object GetInstance(string name);
        object GetInstance(int id);
    }
}
