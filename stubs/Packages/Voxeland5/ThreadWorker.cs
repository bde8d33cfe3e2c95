// Stand-in for Voxeland 5 (namespace Voxeland5): ThreadWorker, the queue of background terrain jobs.
// The stand-in does its work at once, so the queue stays empty and progress is complete.
// Written from the scripts' calls.
using System.Collections.Generic;

namespace Voxeland5
{
    public class ThreadWorker
    {
        public static List<ThreadWorker> queue = new List<ThreadWorker>();
        public static int maxApplyTime = 10;
        public static bool oneThreadPerFrame = true;
        /// <summary>Author: the key of the job's area.</summary>
        public long HashCodePTW;

        /// <summary>Progress (0..1), queued and completed job counts of the jobs with the tag.</summary>
        public static void GetProgresByTag(string tag, out float progress, out int queued, out int completed)
        {
            queued = queue.Count;
            completed = 0;
            progress = queued == 0 ? 1f : 0f;
        }
    }
}
