/*
 * Runs a callback once, a number of seconds of game time (Time.deltaTime, so it follows timeScale)
 * after Start. The timers tick in Update of the scheduler's own hidden object, counting from the
 * frame after Start. Stop drops a timer (and, with invoke, runs its callback first); null and
 * InvalidID are ignored. SafeRelease drops every pending timer.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GALNELOR
{
    public class GameTimerScheduler<T> : MonoSingleton<T> where T : GameTimerScheduler<T>
    {
        private class Timer
        {
            public SchedulerID id;
            public float seconds;
            public float elapsed;
            public int startFrame;
            public Action callback;
        }

        private readonly List<Timer> timers_ = new List<Timer>();

        public static SchedulerID Start(float seconds, Action callback)
        {
            Timer timer = new Timer();
            timer.id = SchedulerID.Create();
            timer.seconds = seconds;
            timer.startFrame = Time.frameCount;
            timer.callback = callback;
            GetSingleton().timers_.Add(timer);
            return timer.id;
        }

        public static void Stop(SchedulerID id, bool invoke = false)
        {
            if (id == null || id == SchedulerID.InvalidID)
                return;
            T scheduler = GetSingleton();
            for (int i = 0; i < scheduler.timers_.Count; i++)
            {
                Timer timer = scheduler.timers_[i];
                if (timer.id == id)
                {
                    scheduler.timers_.RemoveAt(i);
                    if (invoke && timer.callback != null)
                    {
                        timer.callback();
                    }
                    return;
                }
            }
        }

        void Update()
        {
            // A callback may start or stop timers, so the due ones are collected first.
            List<Timer> due = null;
            for (int i = 0; i < timers_.Count; i++)
            {
                Timer timer = timers_[i];
                if (timer.startFrame == Time.frameCount)
                    continue;
                timer.elapsed += Time.deltaTime;
                if (timer.elapsed >= timer.seconds - 0.0001f)
                {
                    if (due == null)
                        due = new List<Timer>();
                    due.Add(timer);
                }
            }
            if (due == null)
                return;
            for (int i = 0; i < due.Count; i++)
            {
                // Skipped when an earlier callback stopped it.
                if (!timers_.Remove(due[i]))
                    continue;
                if (due[i].callback != null)
                {
                    due[i].callback();
                }
            }
        }
    }

    public class GameTimerScheduler : GameTimerScheduler<GameTimerScheduler>
    {
    }
}
