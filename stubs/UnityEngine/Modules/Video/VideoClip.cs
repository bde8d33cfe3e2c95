// Stand-in for Unity: UnityEngine.Video.VideoClip (a video asset: length, frame count and rate, size; nothing
// is decoded).
namespace UnityEngine.Video
{
    public sealed class VideoClip : Object
    {
        internal VideoClip() { }

        public ulong frameCount { get; internal set; }
        public double frameRate { get; internal set; } = 30;
        public double length => frameRate > 0 ? frameCount / frameRate : 0;
        public uint width { get; internal set; }
        public uint height { get; internal set; }
    }
}
