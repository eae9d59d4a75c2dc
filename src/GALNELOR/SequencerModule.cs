/*
 * The sequence data and the module-level stops. Sequences are read from Resources
 * "Sequences/Sequences" (a text file): "[Name]" opens a sequence, each following line is one step
 * (see Sequencer), "next,<Name>" names the sequence played after it, and lines starting with '#'
 * are comments. An unknown name plays as an empty sequence, which completes at once.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace GALNELOR
{
    public static class SequencerModule
    {
        private static Dictionary<string, List<string[]>> steps_;
        private static Dictionary<string, string> next_;

        public static void Initialize()
        {
            // Already loaded: the dictionaries stay set until Uninitialize, so GetSteps and
            // GetNext can call this on every use. A failed load leaves them empty but non-null,
            // and it is not tried again.
            if (steps_ != null)
                return;
            steps_ = new Dictionary<string, List<string[]>>();
            next_ = new Dictionary<string, string>();

            TextAsset txt = Resources.Load("Sequences/Sequences") as TextAsset;
            if (txt == null)
            {
                Logger.e("Sequences/Sequences is missing");
                return;
            }
            StreamReader sr = new StreamReader(new MemoryStream(txt.bytes), Encoding.UTF8);
            List<string[]> current = null;
            string name = null;
            while (!sr.EndOfStream)
            {
                string line = sr.ReadLine().Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    // A header such as "[BearAttack1]" gives the name "BearAttack1". A name seen
                    // twice starts a new list that replaces the first one's steps.
                    name = line.Substring(1, line.Length - 2);
                    current = new List<string[]>();
                    steps_[name] = current;
                    continue;
                }
                // Step lines before the first header belong to no sequence and are dropped.
                if (current == null)
                    continue;
                // Fields are split on commas and trimmed, so "action, Attack1, 0.5" becomes
                // ["action","Attack1","0.5"].
                string[] step = line.Split(',');
                for (int i = 0; i < step.Length; i++)
                {
                    step[i] = step[i].Trim();
                }
                // A next line links this sequence to another instead of adding a step; a later
                // next line for the same sequence overwrites the earlier one.
                if (step[0] == "next")
                {
                    next_[name] = step[1];
                }
                else
                {
                    current.Add(step);
                }
            }
        }

        public static void Uninitialize()
        {
            steps_ = null;
            next_ = null;
        }

        public static List<string[]> GetSteps(string sequencerName)
        {
            Initialize();
            List<string[]> steps;
            // An unknown or null name gets a fresh empty list on each call. A known name returns
            // the stored list itself, which every caller shares.
            if (sequencerName == null || !steps_.TryGetValue(sequencerName, out steps))
            {
                Logger.w("unknown sequence " + sequencerName);
                return new List<string[]>();
            }
            return steps;
        }

        public static string GetNext(string sequencerName)
        {
            Initialize();
            string next;
            if (sequencerName == null || !next_.TryGetValue(sequencerName, out next))
                return null;
            return next;
        }

        public static void Stop(BaseObject owner, int sequencerID, bool complete = false)
        {
            // GetProcessor creates the owner's processor if it has none yet.
            Processor<int, Sequencer>.GetProcessor<SequencerProcessor>(owner).Stop(sequencerID, complete);
        }

        public static void StopAll(BaseObject owner)
        {
            Processor<int, Sequencer>.GetProcessor<SequencerProcessor>(owner).StopAll();
            // The processor is dropped after stopping, so a later call for this owner starts with
            // a new, empty one.
            Processor<int, Sequencer>.RemoveProcessor(owner);
        }
    }
}
