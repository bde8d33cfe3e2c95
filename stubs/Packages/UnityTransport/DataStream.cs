// Stand-in for the Unity Transport package 1.x: DataStreamWriter (the payload of one send, between
// NetworkDriver.BeginSend and EndSend) and DataStreamReader (the payload of one received Data or
// Disconnect event). Written from the scripts' calls.
using System;
using Unity.Collections;

namespace Unity.Networking.Transport
{
    public struct DataStreamWriter
    {
        internal byte[] buffer;
        internal int length;
        internal bool failed;
        internal NetworkConnection connection;

        internal DataStreamWriter(int capacity, NetworkConnection connection)
        {
            buffer = new byte[capacity];
            length = 0;
            failed = false;
            this.connection = connection;
        }

        /// <summary>Appends the bytes; false when they do not fit (the send then fails).</summary>
        public bool WriteBytes(NativeArray<byte> value)
        {
            int n = value.Length;
            if (buffer == null || length + n > buffer.Length) { failed = true; return false; }
            for (int i = 0; i < n; i++) buffer[length + i] = value[i];
            length += n;
            return true;
        }
    }

    public struct DataStreamReader
    {
        private readonly byte[] data;
        private int position;
        private bool failed;

        internal DataStreamReader(byte[] data)
        {
            this.data = data ?? new byte[0];
            position = 0;
            failed = false;
        }

        public bool HasFailedReads { get { return failed; } }

        /// <summary>Fills the array with the next bytes; sets HasFailedReads when fewer are left.</summary>
        public void ReadBytes(NativeArray<byte> array)
        {
            int n = array.Length;
            if (data == null || position + n > data.Length)
            {
                failed = true;
                for (int i = 0; i < n; i++) array[i] = 0;
                return;
            }
            for (int i = 0; i < n; i++) array[i] = data[position + i];
            position += n;
        }

        /// <summary>The next byte; 0 and HasFailedReads when none is left.</summary>
        public byte ReadByte()
        {
            if (data == null || position >= data.Length) { failed = true; return 0; }
            return data[position++];
        }
    }
}
