/*
 * Context of the Jump state: a jump; predicate must be set.
 */
using System;

namespace GALNELOR
{
    public struct FSMJumpContext : IFSMContext
    {
        public bool interrupt;
        public Func<bool> predicate;
        public string actionName;
        public string startActionName;
        public string endActionName;
        public string endSequencerName;

        bool IFSMContext.Interrupt
        {
            get { return interrupt; }
        }
    }
}
