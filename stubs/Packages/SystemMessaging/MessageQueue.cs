// Stand-in for System.Messaging (MSMQ, not in .NET): MessageQueue, a message queue by path. Here the
// queues live in this process (one per path, shared by every MessageQueue opened on it); Send adds a
// message, Receive takes the oldest (waiting for one), GetAllMessages looks without taking.
// Written from the scripts' calls.
using System;
using System.Collections.Generic;
using System.Threading;

namespace System.Messaging
{
    public class MessageQueue
    {
        private static readonly Dictionary<string, Queue<Message>> queues = new Dictionary<string, Queue<Message>>(StringComparer.OrdinalIgnoreCase);

        public string Path { get; private set; }
        public IMessageFormatter Formatter { get; set; }

        public MessageQueue(string path)
        {
            Path = path;
        }

        public static bool Exists(string path)
        {
            lock (queues) return path != null && queues.ContainsKey(path);
        }

        public static MessageQueue Create(string path)
        {
            lock (queues)
            {
                if (!queues.ContainsKey(path)) queues[path] = new Queue<Message>();
            }
            return new MessageQueue(path);
        }

        public void Send(object obj)
        {
            var message = obj as Message ?? new Message { Body = obj };
            lock (queues)
            {
                if (!queues.TryGetValue(Path, out var q)) throw new MessageQueueException("Queue does not exist: " + Path);
                q.Enqueue(message);
                Monitor.PulseAll(queues);
            }
        }

        /// <summary>Takes the oldest message, waiting until there is one.</summary>
        public Message Receive()
        {
            lock (queues)
            {
                while (true)
                {
                    if (!queues.TryGetValue(Path, out var q)) throw new MessageQueueException("Queue does not exist: " + Path);
                    if (q.Count > 0) return q.Dequeue();
                    Monitor.Wait(queues);
                }
            }
        }

        /// <summary>The messages waiting, oldest first, left in the queue.</summary>
        public Message[] GetAllMessages()
        {
            lock (queues)
            {
                return queues.TryGetValue(Path, out var q) ? q.ToArray() : new Message[0];
            }
        }
    }

    public class Message
    {
        public object Body { get; set; }
    }

    public interface IMessageFormatter
    {
    }

    /// <summary>Kept for the scripts that set it; the in-process queues pass the objects themselves.</summary>
    public class XmlMessageFormatter : IMessageFormatter
    {
        public Type[] TargetTypes { get; set; }

        public XmlMessageFormatter(Type[] targetTypes)
        {
            TargetTypes = targetTypes;
        }
    }

    public class MessageQueueException : Exception
    {
        public MessageQueueException(string message) : base(message) { }
    }
}
