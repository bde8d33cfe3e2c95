// Stand-in for Unity: Unity.Jobs (JobHandle, IJob, IJobParallelFor and their Schedule/Run). Jobs run on the
// calling thread: Schedule keeps a copy of the job and Complete (or a dependent's Complete) runs it once.
using System;
using System.Collections.Generic;

namespace Unity.Jobs
{
    public interface IJob
    {
        void Execute();
    }

    public interface IJobParallelFor
    {
        void Execute(int index);
    }

    public struct JobHandle : IEquatable<JobHandle>
    {
        internal sealed class Work
        {
            public Action run;
            public bool done;
            public List<Work> deps;

            public void Complete()
            {
                if (done) return;
                done = true;
                if (deps != null) foreach (Work d in deps) d.Complete();
                run?.Invoke();
            }
        }

        internal Work m_Work;

        internal JobHandle(Action run, JobHandle dependsOn)
        {
            m_Work = new Work { run = run };
            if (dependsOn.m_Work != null) m_Work.deps = new List<Work> { dependsOn.m_Work };
        }

        public void Complete() { m_Work?.Complete(); }

        public bool Equals(JobHandle other) { return ReferenceEquals(m_Work, other.m_Work); }
        public override bool Equals(object obj) { return obj is JobHandle o && Equals(o); }
        public override int GetHashCode() { return m_Work == null ? 0 : m_Work.GetHashCode(); }
    }

    public static class IJobExtensions
    {
    }

    public static class IJobParallelForExtensions
    {
    }
}
