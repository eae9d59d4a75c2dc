/*
 * Runs a callback once, a number of frames after Start: Start(1, cb) in one frame runs cb in the
 * next, never in the same one. Ticks in Update of the scheduler's own hidden object.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GALNELOR
{
    public class FrameScheduler<T> : MonoSingleton<T> where T : FrameScheduler<T>
    {
        private class Job
        {
            public int dueFrame;
            public Action callback;
        }

        private readonly List<Job> jobs_ = new List<Job>();

        public static void Start(int frames, Action callback)
        {
            Job job = new Job();
            job.dueFrame = Time.frameCount + Mathf.Max(frames, 1);
            job.callback = callback;
            GetSingleton().jobs_.Add(job);
        }

        void Update()
        {
            List<Job> due = null;
            for (int i = 0; i < jobs_.Count; i++)
            {
                if (jobs_[i].dueFrame <= Time.frameCount)
                {
                    if (due == null)
                        due = new List<Job>();
                    due.Add(jobs_[i]);
                }
            }
            if (due == null)
                return;
            for (int i = 0; i < due.Count; i++)
            {
                if (!jobs_.Remove(due[i]))
                    continue;
                if (due[i].callback != null)
                {
                    due[i].callback();
                }
            }
        }
    }

    public class FrameScheduler : FrameScheduler<FrameScheduler>
    {
    }
}
