/*
 * The state machine behind BaseObject.UpdateFSM. It holds one instance of each state class and
 * starts in Idle. Pushing a state verifies it with the new context. Pushing the running state again
 * keeps it running: the new context replaces the old one and Process runs with it. Pushing another
 * state leaves the running one once its End (with the context it ran with) says it may, or at once
 * when the new context interrupts; then the old state exits with its own context and the new one
 * enters and processes with the new context. A push refused this way is simply pushed again by its
 * caller on a later frame. Pushes made while states exit and enter are refused.
 */
using System.Collections.Generic;

namespace GALNELOR
{
    internal class FSMMachine : IFSM
    {
        private readonly BaseObject owner_;
        private readonly Dictionary<FSMStateSet, IFSMState> states_ = new Dictionary<FSMStateSet, IFSMState>();
        private FSMStateSet current_ = FSMStateSet.Idle;
        private IFSMContext context_;
        private bool switching_;

        public FSMMachine(BaseObject owner)
        {
            owner_ = owner;

            states_.Add(FSMStateSet.Idle, new FSMIdle(this));
            states_.Add(FSMStateSet.AirIdle, new FSMIdle(this));
            states_.Add(FSMStateSet.LongIdle, new FSMLongIdle(this));
            states_.Add(FSMStateSet.Move, new FSMMove(this));
            states_.Add(FSMStateSet.Jump, new FSMJump(this));
            states_.Add(FSMStateSet.Dash, new FSMDash(this));
            states_.Add(FSMStateSet.Push, new FSMPush(this));
            states_.Add(FSMStateSet.Flying, new FSMFlying(this));
            states_.Add(FSMStateSet.Born, new FSMBorn(this));
            states_.Add(FSMStateSet.Dead, new FSMDead(this));
            states_.Add(FSMStateSet.Defence, new FSMDefence(this));
            states_.Add(FSMStateSet.Launching, new FSMLaunching(this));
            states_.Add(FSMStateSet.AirLaunch, new FSMAirLaunch(this));
            states_.Add(FSMStateSet.MoveLaunch, new FSMMoveLaunch(this));
            states_.Add(FSMStateSet.Continue, new FSMContinue(this));
            states_.Add(FSMStateSet.Mutex, new FSMMutex(this));
            states_.Add(FSMStateSet.Once, new FSMOnce(this));
            states_.Add(FSMStateSet.Provoke, new FSMProvoke(this));
            states_.Add(FSMStateSet.Responsing, new FSMResponse(this));
        }

        public BaseObject Owner
        {
            get { return owner_; }
        }

        public FSMStateSet CurrentState
        {
            get { return current_; }
        }

        public IFSMContext CurrentContext
        {
            get { return context_; }
        }

        /// <summary>
        /// Pushes a state; false when it was refused.
        /// </summary>
        public bool Update(FSMStateSet state, IFSMContext context)
        {
            if (switching_)
                return false;

            IFSMState next;
            if (!states_.TryGetValue(state, out next) || !next.Verify(context))
                return false;

            if (state == current_)
            {
                context_ = context;
                next.Process(context);
                return true;
            }

            IFSMState running = states_[current_];
            bool interrupt = context != null && context.Interrupt;
            if (!interrupt && !running.End(context_))
                return false;

            IFSMContext old = context_;
            switching_ = true;
            try
            {
                running.Exit(old);
                current_ = state;
                context_ = context;
                next.Enter(context);
            }
            finally
            {
                switching_ = false;
            }
            next.Process(context);
            return true;
        }
    }
}
