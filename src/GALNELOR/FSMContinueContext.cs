/*
 * Context of the Continue state: a running action that OnProcess drives each push, with an optional
 * start action or sequence and an end action.
 */
using System;

namespace GALNELOR
{
    public struct FSMContinueContext : IFSMContext
    {
        public bool interrupt;
        public Func<bool> predicate;
        public string actionName;
        public string startActionName;
        public string endActionName;
        public string sequencerName;
        public string startSequencerName;
        public Action OnEnterDone;
        public Action OnExitDone;
        public Action OnProcess;

        bool IFSMContext.Interrupt
        {
            get { return interrupt; }
        }
    }
}
