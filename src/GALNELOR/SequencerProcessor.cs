/*
 * The sequences playing on one owner, by unique id. Play starts a named sequence: onRegister gets
 * it before its first step runs, onComplete when it has played to its end. PlayNext plays the
 * sequence chained after the one with the given id (false when there is none). Stop ends one.
 */
using System.Collections.Generic;

namespace GALNELOR
{
    public class SequencerProcessor : Processor<int, Sequencer>
    {
        private static int nextID_ = 0;

        public Sequencer Play(string sequencerName, System.Action<Sequencer> onRegister, System.Action<Sequencer> onComplete)
        {
            int id = ++nextID_;
            Sequencer sequencer = new Sequencer(id, owner, SequencerModule.GetSteps(sequencerName),
                SequencerModule.GetNext(sequencerName), delegate(Sequencer seq)
                {
                    if (onComplete != null)
                    {
                        onComplete(seq);
                    }
                    // Removed after the callback, so PlayNext can still find it there.
                    items.Remove(seq.uniqueID);
                });
            items.Add(id, sequencer);
            if (onRegister != null)
            {
                onRegister(sequencer);
            }
            sequencer.Run();
            return sequencer;
        }

        public bool PlayNext(int uniqueID, System.Action<Sequencer> onRegister, System.Action<Sequencer> onComplete)
        {
            Sequencer sequencer;
            if (!items.TryGetValue(uniqueID, out sequencer) || string.IsNullOrEmpty(sequencer.next))
            {
                return false;
            }
            Play(sequencer.next, onRegister, onComplete);
            return true;
        }

        public void Stop(int uniqueID, bool complete = false)
        {
            Sequencer sequencer;
            if (!items.TryGetValue(uniqueID, out sequencer))
            {
                return;
            }
            items.Remove(uniqueID);
            sequencer.Stop(complete);
        }

        public void StopAll()
        {
            List<int> ids = new List<int>(items.Keys);
            for (int i = 0; i < ids.Count; i++)
            {
                Stop(ids[i]);
            }
        }
    }
}
