using elbeRo.Graphs;
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine
{
    /// <summary>
    /// Base of every action. A state owns its actions and passes its enter, update and exit ticks
    /// to them; each hook does nothing unless overridden.
    /// </summary>
    public abstract class SerializedAction : AbstractGraphObject, IAction
    {
        [SerializeField]
        [HideInInspector]
        private SerializedState parent;

        public IState Parent
        {
            get { return parent; }
        }

        public override IGraphController Controller
        {
            get { return parent ? parent.Controller : null; }
        }

        internal void SetParent(SerializedState state)
        {
            parent = state;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            AbstractParameter.Bind(this);
        }

        public virtual void OnStateEnter()
        {
        }

        public virtual void OnStateExit()
        {
        }

        public virtual void OnStateUpdated()
        {
        }

        public virtual void OnStateLateUpdated()
        {
        }

        public virtual void OnStateFixedUpdated()
        {
        }

        public virtual void OnAnimatorIK(int layer)
        {
        }

        public virtual void OnAnimatorMove()
        {
        }
    }
}
