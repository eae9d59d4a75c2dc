/*
 * One playing run of a named sequence on an owner. The steps come from the sequence data (see
 * SequencerModule): "action,<name>,<seconds>" plays the action on the owner's actor from its start
 * and waits that long, "wait,<seconds>" waits, "event,<name>[,<arg>...]" posts the skill event
 * EN_ON_EVENT_POST for the owner. The waits run on the GameTimerScheduler. When the last step is
 * done, every posted event is ended (EN_ON_EVENT_END) and the completion callback runs; Stop ends
 * the events too but runs the callback only when asked to.
 */
using System.Collections.Generic;

namespace GALNELOR
{
    public class Sequencer
    {
        public int uniqueID;

        /// <summary>
        /// The sequence PlayNext starts after this one, or null.
        /// </summary>
        public string next;

        private readonly BaseObject owner_;
        private readonly List<string[]> steps_;
        private readonly System.Action<Sequencer> onComplete_;
        private readonly List<string[]> posted_ = new List<string[]>();
        private int index_;
        private SchedulerID timer_;
        private bool finished_;

        public Sequencer(int uniqueID, BaseObject owner, List<string[]> steps, string next,
            System.Action<Sequencer> onComplete)
        {
            this.uniqueID = uniqueID;
            this.next = next;
            owner_ = owner;
            steps_ = steps;
            onComplete_ = onComplete;
        }

        /// <summary>
        /// Runs the steps from the current one until one has to wait, or to the end.
        /// </summary>
        public void Run()
        {
            timer_ = null;
            while (!finished_ && index_ < steps_.Count)
            {
                string[] step = steps_[index_++];
                float wait = 0f;
                switch (step[0])
                {
                    case "action":
                        if (owner_.actor != null)
                        {
                            owner_.actor.StopAction();
                            owner_.actor.CrossFade(step[1], 0f);
                        }
                        wait = step.Length > 2 ? float.Parse(step[2], System.Globalization.CultureInfo.InvariantCulture) : 0f;
                        break;
                    case "wait":
                        wait = float.Parse(step[1], System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    case "event":
                        posted_.Add(step);
                        Messenger.Broadcast<BaseObject, string, string[]>(SystemEventType.EN_ON_EVENT_POST, owner_, step[1], Args(step));
                        break;
                }
                if (wait > 0f)
                {
                    timer_ = GameTimerScheduler.Start(wait, Run);
                    return;
                }
            }
            if (finished_)
                return;
            Finish();
            if (onComplete_ != null)
            {
                onComplete_(this);
            }
        }

        public void Stop(bool complete)
        {
            if (finished_)
                return;
            GameTimerScheduler.Stop(timer_);
            timer_ = null;
            Finish();
            if (complete && onComplete_ != null)
            {
                onComplete_(this);
            }
        }

        private void Finish()
        {
            finished_ = true;
            for (int i = 0; i < posted_.Count; i++)
            {
                Messenger.Broadcast<BaseObject, string, string[]>(SystemEventType.EN_ON_EVENT_END, owner_, posted_[i][1], Args(posted_[i]));
            }
            posted_.Clear();
        }

        private static string[] Args(string[] step)
        {
            string[] args = new string[step.Length - 2];
            System.Array.Copy(step, 2, args, 0, args.Length);
            return args;
        }
    }
}
