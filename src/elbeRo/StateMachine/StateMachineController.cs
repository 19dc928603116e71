/*
 * Keeps two parameter lists: the serialized defaults edited through AddParameter, and a runtime
 * list cloned from them on first access and never saved. Every lookup, getter and setter works on
 * the runtime list, by name or by id, so changes made while running never touch the defaults. The
 * typed Get and Set pairs all funnel into two private methods that find the index, warn on a
 * missing parameter, and then convert the value or store it as an object.
 */
using System;
using System.Collections.Generic;
using elbeRo.Graphs;
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine
{
    /// <summary>
    /// The controller of a state machine and the store of its parameters. The serialized
    /// parameters are the defaults; the live ones, which actions and conditions read and write,
    /// are copies made on first use, so every instantiated controller has values of its own.
    /// Ids are the hashes of the names (GraphUtilities.StringToHash).
    /// </summary>
    public class StateMachineController : GraphController, IStateMachineController
    {
        [SerializeField]
        private List<ParameterRecord> parameters;

        [NonSerialized]
        private List<ParameterRecord> runtimeParameters;

        public IStateMachine StateMachine
        {
            get { return Graph as IStateMachine; }
        }

        public IStateMachineRuntime Runtime { get; set; }

        /// <summary>
        /// The game object the machine runs for; empty game-object parameters stand for it.
        /// </summary>
        public UnityEngine.GameObject GameObject { get; set; }

        public int ParameterCount
        {
            get { return RuntimeParameters.Count; }
        }

        private List<ParameterRecord> RuntimeParameters
        {
            get
            {
                // Each default record is cloned once here; edits made afterwards to the serialized
                // list reach the runtime list only through AddParameter.
                if (runtimeParameters == null)
                    runtimeParameters = SerializedParameters.ConvertAll(p => p.Clone());

                return runtimeParameters;
            }
        }

        private List<ParameterRecord> SerializedParameters
        {
            // Creates the list when it is still null, so callers always get a list.
            get { return parameters ?? (parameters = new List<ParameterRecord>()); }
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// Adds a parameter with its default value (as the editor does).
        /// </summary>
        public ParameterRecord AddParameter(string name, ParameterType type, object value = null)
        {
            var record = new ParameterRecord(name, type, value);
            SerializedParameters.Add(record);
            // Once the runtime list exists, the new record is also cloned into it, so both lists
            // grow together; before that, the first access clones it anyway.
            if (runtimeParameters != null)
                runtimeParameters.Add(record.Clone());

            return record;
        }

        /// <summary>
        /// The live parameter of that name, or null.
        /// </summary>
        public ParameterRecord GetRuntimeParameter(string name)
        {
            int index = FindParameter(name);
            // Names are matched in list order, so with two parameters of the same name the first
            // one wins; a miss returns null.
            return index < 0 ? null : RuntimeParameters[index];
        }

        public IStateMachineParameter GetParameter(string name)
        {
            return GetRuntimeParameter(name);
        }

        public IStateMachineParameter GetParameterAt(int index)
        {
            // Not range-checked here: an index outside the list throws from the List indexer,
            // unlike the Get and Set helpers below.
            return RuntimeParameters[index];
        }

        public IStateMachineParameter GetSerializedParameter(int index)
        {
            // Indexes the defaults, which line up with GetParameterAt only while
            // InitializeParameters has added no runtime-only records.
            return SerializedParameters[index];
        }

        public bool ValidateParameterIndex(int index)
        {
            return index >= 0 && index < RuntimeParameters.Count;
        }

        /// <summary>
        /// Gives the live parameters the values of the records (by id); a record naming no
        /// parameter adds one.
        /// </summary>
        public void InitializeParameters(ParameterRecord[] records)
        {
            foreach (ParameterRecord record in records)
            {
                // Records match by Id only. A match takes just the record's value; an unknown id
                // is cloned and appended, growing the runtime list past the serialized one, so
                // that record becomes reachable at index ParameterCount - 1.
                int index = FindParameter(record.Id);
                if (index < 0)
                    RuntimeParameters.Add(record.Clone());
                else
                    RuntimeParameters[index].Value = record.Value;
            }
        }

        public List<IStateMachineParameter> GetParameters(ParameterType type)
        {
            return FindParameters(p => p.Type == type);
        }

        public List<IStateMachineParameter> GetParameters()
        {
            return FindParameters(p => true);
        }

        public List<IStateMachineParameter> FindParameters(Predicate<IStateMachineParameter> predicate)
        {
            var result = new List<IStateMachineParameter>();
            // The live records themselves are returned, not copies, so setting a value through one
            // changes the machine's parameter.
            foreach (ParameterRecord record in RuntimeParameters)
            {
                if (predicate(record))
                    result.Add(record);
            }

            return result;
        }

        public bool HasParameter(string parameterName)
        {
            return FindParameter(parameterName) >= 0;
        }

        public bool HasParameter(int id)
        {
            return FindParameter(id) >= 0;
        }

        public int FindParameter(string parameterName)
        {
            // Returns -1 when no name matches; FindParameter(int) does the same for ids.
            return RuntimeParameters.FindIndex(p => p.Name == parameterName);
        }

        public int FindParameter(int id)
        {
            return RuntimeParameters.FindIndex(p => p.Id == id);
        }

        //----------------------------------------------------------------------
        private T Get<T>(int index, string key)
        {
            // A missing parameter logs a warning and yields the type's default, so GetInt on an
            // unknown name gives 0, GetBool false and GetString null.
            if (!ValidateParameterIndex(index))
            {
                Debug.LogWarning("Parameter '" + key + "' does not exist.", this);
                return default(T);
            }

            return ParameterRecord.ConvertValue<T>(RuntimeParameters[index].Value);
        }

        private void Set(int index, string key, object value)
        {
            if (!ValidateParameterIndex(index))
            {
                Debug.LogWarning("Parameter '" + key + "' does not exist.", this);
                return;
            }

            // The value is handed to the record's Value setter as an object.
            RuntimeParameters[index].Value = value;
        }

        private T Get<T>(string name) { return Get<T>(FindParameter(name), name); }
        /// <summary>
        /// The id variants show the id number as text in the warning, since no name is at hand.
        /// </summary>
        private T Get<T>(int id) { return Get<T>(FindParameter(id), id.ToString()); }
        private void Set(string name, object value) { Set(FindParameter(name), name, value); }
        private void Set(int id, object value) { Set(FindParameter(id), id.ToString(), value); }

        public void SetBool(string name, bool value) { Set(name, value); }
        public void SetBool(int id, bool value) { Set(id, value); }
        public bool GetBool(string name) { return Get<bool>(name); }
        public bool GetBool(int id) { return Get<bool>(id); }

        public void SetFloat(string name, float value) { Set(name, value); }
        public void SetFloat(int id, float value) { Set(id, value); }
        public float GetFloat(string name) { return Get<float>(name); }
        public float GetFloat(int id) { return Get<float>(id); }

        public void SetInt(string name, int value) { Set(name, value); }
        public void SetInt(int id, int value) { Set(id, value); }
        public int GetInt(string name) { return Get<int>(name); }
        public int GetInt(int id) { return Get<int>(id); }

        /// <summary>
        /// A trigger is set to true like a bool; SerializedStateTransition.OnTransitioned sets it
        /// back to false once a transition whose conditions read it is taken.
        /// </summary>
        public void SetTrigger(string name) { Set(name, true); }
        public void SetTrigger(int id) { Set(id, true); }

        public void SetString(string name, string value) { Set(name, value); }
        public void SetString(int id, string value) { Set(id, value); }
        public string GetString(string name) { return Get<string>(name); }
        public string GetString(int id) { return Get<string>(id); }

        public void SetVector2(string name, Vector2 value) { Set(name, value); }
        public void SetVector2(int id, Vector2 value) { Set(id, value); }
        public Vector2 GetVector2(string name) { return Get<Vector2>(name); }
        public Vector2 GetVector2(int id) { return Get<Vector2>(id); }

        public void SetVector3(string name, Vector3 value) { Set(name, value); }
        public void SetVector3(int id, Vector3 value) { Set(id, value); }
        public Vector3 GetVector3(string name) { return Get<Vector3>(name); }
        public Vector3 GetVector3(int id) { return Get<Vector3>(id); }

        public void SetQuaternion(string name, Quaternion value) { Set(name, value); }
        public void SetQuaternion(int id, Quaternion value) { Set(id, value); }
        public Quaternion GetQuaternion(string name) { return Get<Quaternion>(name); }
        public Quaternion GetQuaternion(int id) { return Get<Quaternion>(id); }

        public void SetColor(string name, Color value) { Set(name, value); }
        public void SetColor(int id, Color value) { Set(id, value); }
        public Color GetColor(string name) { return Get<Color>(name); }
        public Color GetColor(int id) { return Get<Color>(id); }

        public void SetObject(string name, UnityEngine.Object value) { Set(name, value); }
        public void SetObject(int id, UnityEngine.Object value) { Set(id, value); }
        public UnityEngine.Object GetObject(string name) { return Get<UnityEngine.Object>(name); }
        public UnityEngine.Object GetObject(int id) { return Get<UnityEngine.Object>(id); }

        public void SetInstance(string name, object value) { Set(name, value); }
        public void SetInstance(int id, object value) { Set(id, value); }
        public object GetInstance(string name) { return Get<object>(name); }
        public object GetInstance(int id) { return Get<object>(id); }
    }
}
