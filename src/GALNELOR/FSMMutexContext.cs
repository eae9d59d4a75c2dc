/*
 * Context of the Mutex state: OnProcess runs on each push, between optional start and end actions or
 * sequences.
 */
using System;

namespace GALNELOR
{
    public struct FSMMutexContext : IFSMContext
    {
        public bool interrupt;
        public Func<bool> predicate;
        public string actionName;
        public string startActionName;
        public string endActionName;
        public string sequencerName;
        public string startSequencerName;
        public string endSequencerName;
        public Action OnProcess;

        bool IFSMContext.Interrupt
        {
            get { return interrupt; }
        }
    }
}
