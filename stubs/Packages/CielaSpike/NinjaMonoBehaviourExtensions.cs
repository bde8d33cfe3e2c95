// Stand-in for the Thread Ninja package (namespace CielaSpike): StartCoroutineAsync on a
// MonoBehaviour starts a Task (see Task.cs) as one of its coroutines. Written from the scripts' calls.
using System.Collections;
using UnityEngine;

namespace CielaSpike
{
    public static class NinjaMonoBehaviourExtensions
    {
        public static Coroutine StartCoroutineAsync(this MonoBehaviour behaviour, IEnumerator routine)
        {
            return StartCoroutineAsync(behaviour, routine, out _);
        }

        public static Coroutine StartCoroutineAsync(this MonoBehaviour behaviour, IEnumerator routine, out Task task)
        {
            task = new Task(routine);
            return behaviour.StartCoroutine(task);
        }
    }
}
