/*
 * Context of the Once state: one action, then OnExitDone.
 */
using System;

namespace GALNELOR
{
    public struct FSMOnceContext : IFSMContext
    {
        /// <summary>
        /// True lets this push replace the running state without its End agreeing; pushing Once
        /// while Once runs only reruns Process, whatever this says.
        /// </summary>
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
