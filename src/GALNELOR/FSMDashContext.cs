/*
 * Context of the Dash state: a dash.
 */
using System;

namespace GALNELOR
{
    /// <summary>
    /// Boxed when passed as IFSMContext, so the machine keeps a copy; edits to a local value take
    /// effect only when pushed again.
    /// </summary>
    public struct FSMDashContext : IFSMContext
    {
        /// <summary>
        /// True makes FSMMachine skip the running state's End check.
        /// </summary>
        public bool interrupt;
        public Func<bool> predicate;
        public string actionName;
        public string startActionName;
        public string endActionName;
        public string sequencerName;
        public string startSequencerName;
        public string endSequencerName;
        public Action OnEnterDone;
        public Action OnExitDone;
        public Action OnProcess;

        bool IFSMContext.Interrupt
        {
            get { return interrupt; }
        }
    }
}
