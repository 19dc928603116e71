using elbeRo.Graphs;
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Conditions
{
    /// <summary>
    /// Base of every condition. A transition owns its conditions and is valid when all of them
    /// are; this base is always valid, so subclasses combine their test with base.Validate().
    /// </summary>
    public abstract class SerializedCondition : AbstractGraphObject, ICondition
    {
        [SerializeField]
        [HideInInspector]
        private SerializedStateTransition parent;

        /// <summary>
        /// The transition that owns this condition.
        /// </summary>
        public IConditionalObject Parent
        {
            get { return parent; }
        }

        public override IGraphController Controller
        {
            get { return parent ? parent.Controller : null; }
        }

        internal void SetParent(SerializedStateTransition transition)
        {
            parent = transition;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            AbstractParameter.Bind(this);
        }

        public virtual void OnStateEntered()
        {
        }

        public virtual void OnStateUpdated()
        {
        }

        public virtual void OnStateExit()
        {
        }

        public virtual void OnTransitioned()
        {
        }

        public virtual bool Validate()
        {
            return true;
        }
    }
}
