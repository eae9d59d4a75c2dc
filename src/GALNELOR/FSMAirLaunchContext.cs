/*
 * Context of the AirLaunch state: air attack: a start action or sequence, a looping action while in
 * the air, an end action or sequence on landing.
 */
using System;

namespace GALNELOR
{
    public struct FSMAirLaunchContext : IFSMContext
    {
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
