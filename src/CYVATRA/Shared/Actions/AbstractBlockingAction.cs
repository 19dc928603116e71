/*
 * Base for state machine actions that WaitForFinish can wait on. IsFinished starts true, so an
 * action that never clears it never blocks.
 */
using elbeRo.StateMachine;

namespace CYVATRA.Shared.Actions
{
    public abstract class AbstractBlockingAction : SerializedAction, IBlockingAction
    {
        private bool isFinished = true;

        public virtual bool IsFinished
        {
            get
            {
                return isFinished;
            }
            set
            {
                isFinished = value;
            }
        }
    }
}
