/*
 * Context of the Provoke state: a taunt action, then OnExitDone.
 */
using System;

namespace GALNELOR
{
    public struct FSMProvokeContext : IFSMContext
    {
        public bool interrupt;
        public Func<bool> predicate;
        public string actionName;
        public string startActionName;
        public string startSequencerName;
        public Action OnEnterDone;
        public Action OnExitDone;

        bool IFSMContext.Interrupt
        {
            get { return interrupt; }
        }
    }
}
