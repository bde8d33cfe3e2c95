// Stand-in for Ready Player Me (namespace ReadyPlayerMe): AvatarLoader. There is no avatar service
// here, so LoadAvatar reports a failure through OnFailed. Written from the scripts' calls.
using System;

namespace ReadyPlayerMe
{
    public class AvatarLoader
    {
        public event Action<object, CompletionEventArgs> OnCompleted;
        public event Action<object, FailureEventArgs> OnFailed;

        public void LoadAvatar(string url)
        {
            OnFailed?.Invoke(this, new FailureEventArgs { Message = "No avatar service: " + url });
        }
    }
}
