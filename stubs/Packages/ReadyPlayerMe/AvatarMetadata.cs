// Stand-in for Ready Player Me (namespace ReadyPlayerMe): AvatarMetadata. Written from the scripts' calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ReadyPlayerMe
{
    public class AvatarMetadata {}
}
