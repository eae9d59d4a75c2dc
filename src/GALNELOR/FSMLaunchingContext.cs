/*
 * Context of the Launching state: an attack on the ground, played as a sequence (and the ones chained
 * after it) or as an action, then Idle.
 */
using System;

namespace GALNELOR
{
    public struct FSMLaunchingContext : IFSMContext
    {
        public bool interrupt;
        public Func<bool> predicate;
        public string actionName;
        public string sequencerName;
        public Action OnEnterDone;
        public Action OnExitDone;

        bool IFSMContext.Interrupt
        {
            get { return interrupt; }
        }
    }
}
