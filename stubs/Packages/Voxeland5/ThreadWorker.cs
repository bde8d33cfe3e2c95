// Stand-in for Voxeland 5 (namespace Voxeland5): ThreadWorker, the queue of background terrain jobs. A job (the terrain's
// Rebuild) is queued and worked off over the next frames by the worker's own host object (no threads: a few frames of work,
// then its apply step on the main thread); the queue empties when every job is done, which is how the callers see a
// rebuild's end (EnviromentPTW_Controller.FixedUpdate/RegenerandoUpdate 001:584-611). Written from the scripts' calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Voxeland5
{
    public class ThreadWorker
    {
        public static List<ThreadWorker> queue = new List<ThreadWorker>();
        public static int maxApplyTime = 10;
        public static bool oneThreadPerFrame = true;
        /// <summary>Author: the key of the job's area.</summary>
        public long HashCodePTW;
        public string name;
        public string tag = "";

        // frames of work a job takes before it is applied
        const int FramesOfWork = 3;
        Action apply;
        UnityEngine.Object owner;
        int framesLeft;
        // jobs done since the queue was last empty (the progress of the current batch)
        static int completed;
        static int lastFrame = -1;
        static ThreadWorkerHost host;

        /// <summary>Queues a job of the owner's (dropped when the owner is destroyed): apply runs a few frames later, on the main
        /// thread, and the job leaves the queue.</summary>
        public static ThreadWorker Start(string name, UnityEngine.Object owner, Action apply, string tag = "")
        {
            queue.RemoveAll(j => j.owner == null);
            if (queue.Count == 0) completed = 0;
            var job = new ThreadWorker { name = name, tag = tag ?? "", owner = owner, apply = apply, framesLeft = FramesOfWork };
            queue.Add(job);
            if (host == null)
            {
                var go = new GameObject("ThreadWorker") { hideFlags = HideFlags.HideAndDontSave };
                UnityEngine.Object.DontDestroyOnLoad(go);
                host = go.AddComponent<ThreadWorkerHost>();
            }
            return job;
        }

        /// <summary>Drops the owner's jobs (its terrain is gone).</summary>
        public static void Drop(UnityEngine.Object owner)
        {
            queue.RemoveAll(j => ReferenceEquals(j.owner, owner) || j.owner == null);
        }

        /// <summary>One frame of the worker: the first job (every job when oneThreadPerFrame is off) works on; a job done is
        /// applied and leaves the queue.</summary>
        public static void Refresh()
        {
            if (lastFrame == Time.frameCount) return;
            lastFrame = Time.frameCount;
            queue.RemoveAll(j => j.owner == null);
            foreach (ThreadWorker job in queue.ToArray())
            {
                if (--job.framesLeft <= 0)
                {
                    queue.Remove(job);
                    completed++;
                    try { job.apply?.Invoke(); } catch (Exception e) { Debug.LogException(e); }
                }
                if (oneThreadPerFrame) break;
            }
        }

        /// <summary>Progress (0..1), queued and completed job counts of the jobs with the tag ("" every job) of the current
        /// batch (since the queue was last empty).</summary>
        public static void GetProgresByTag(string tag, out float progress, out int queued, out int completed)
        {
            int pending = 0;
            foreach (ThreadWorker job in queue) if (string.IsNullOrEmpty(tag) || job.tag == tag) pending++;
            completed = ThreadWorker.completed;
            queued = pending + completed;
            progress = queued == 0 ? 1f : (float)completed / queued;
        }
    }

    /// <summary>Stand-in: the worker's host object, which runs the worker each frame.</summary>
    public class ThreadWorkerHost : MonoBehaviour
    {
        void Update()
        {
            ThreadWorker.Refresh();
        }
    }
}
