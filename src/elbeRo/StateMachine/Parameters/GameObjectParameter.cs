using System;
using UnityEngine;

namespace elbeRo.StateMachine.Parameters
{
    /// <summary>
    /// A parameter field holding a game object. Left empty (no object and no link), it stands for
    /// the game object that the owner's state-machine controller runs for.
    /// </summary>
    [Serializable]
    public class GameObjectParameter : AbstractParameter<UnityEngine.GameObject>
    {
        public GameObjectParameter()
        {
        }

        public GameObjectParameter(UnityEngine.GameObject value) : base(value)
        {
        }

        public override UnityEngine.GameObject Value
        {
            get
            {
                UnityEngine.GameObject gameObject = base.Value;
                if (gameObject == null && !Parameter && OwnerController != null)
                    return OwnerController.GameObject;

                return gameObject;
            }
            set { base.Value = value; }
        }

        public static implicit operator GameObjectParameter(UnityEngine.GameObject value)
        {
            return new GameObjectParameter(value);
        }
    }
}
