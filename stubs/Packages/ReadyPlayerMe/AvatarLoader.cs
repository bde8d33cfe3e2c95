// Stand-in for Ready Player Me (namespace ReadyPlayerMe): AvatarLoader. Ready Player Me is an outside web service that
// downloads an avatar's model for its URL; there is no service here. Plain: a load ends on a later frame (the next one), as
// the download would. An avatar URL gives a blank avatar (no mesh, no art): a bare GameObject holding what the scripts read
// from a loaded avatar: its Animator (AvatarBaseController.Init) and, under its "Armature" (EstructuraAvatar), the humanoid
// bones the scripts look up through it (Head, hands, feet, eyes: AvatarBaseController.Init/DameTransformada; the synced
// bones: AvatarSyncPTWController.CargarTransformadasaSincronizar), named after the bones (the Animator stand-in finds a bone
// by its name), placed at a standing person's heights. An empty URL fails through OnFailed. Written from the scripts' calls.
using System;
using UnityEngine;

namespace ReadyPlayerMe
{
    public class AvatarLoader
    {
        public event Action<object, CompletionEventArgs> OnCompleted;
        public event Action<object, FailureEventArgs> OnFailed;

        public void LoadAvatar(string url)
        {
            EngineHost.Post(() =>
            {
                if (string.IsNullOrWhiteSpace(url))
                {
                    OnFailed?.Invoke(this, new FailureEventArgs { Message = "Invalid avatar URL: '" + url + "'" });
                    return;
                }
                OnCompleted?.Invoke(this, new CompletionEventArgs { Avatar = BlankAvatar(url) });
            });
        }

        // The skeleton: each bone's parent and its local position (metres).
        static readonly (string bone, string parent, Vector3 at)[] s_Bones =
        {
            ("Hips", null, new Vector3(0f, 1f, 0f)),
            ("Spine", "Hips", new Vector3(0f, 0.1f, 0f)),
            ("Chest", "Spine", new Vector3(0f, 0.15f, 0f)),
            ("Neck", "Chest", new Vector3(0f, 0.25f, 0f)),
            ("Head", "Neck", new Vector3(0f, 0.1f, 0f)),
            ("LeftEye", "Head", new Vector3(-0.03f, 0.08f, 0.08f)),
            ("RightEye", "Head", new Vector3(0.03f, 0.08f, 0.08f)),
            ("LeftShoulder", "Chest", new Vector3(-0.05f, 0.2f, 0f)),
            ("LeftUpperArm", "LeftShoulder", new Vector3(-0.12f, 0f, 0f)),
            ("LeftLowerArm", "LeftUpperArm", new Vector3(-0.28f, 0f, 0f)),
            ("LeftHand", "LeftLowerArm", new Vector3(-0.25f, 0f, 0f)),
            ("RightShoulder", "Chest", new Vector3(0.05f, 0.2f, 0f)),
            ("RightUpperArm", "RightShoulder", new Vector3(0.12f, 0f, 0f)),
            ("RightLowerArm", "RightUpperArm", new Vector3(0.28f, 0f, 0f)),
            ("RightHand", "RightLowerArm", new Vector3(0.25f, 0f, 0f)),
            ("LeftUpperLeg", "Hips", new Vector3(-0.1f, -0.05f, 0f)),
            ("LeftLowerLeg", "LeftUpperLeg", new Vector3(0f, -0.45f, 0f)),
            ("LeftFoot", "LeftLowerLeg", new Vector3(0f, -0.42f, 0f)),
            ("LeftToes", "LeftFoot", new Vector3(0f, -0.05f, 0.12f)),
            ("RightUpperLeg", "Hips", new Vector3(0.1f, -0.05f, 0f)),
            ("RightLowerLeg", "RightUpperLeg", new Vector3(0f, -0.45f, 0f)),
            ("RightFoot", "RightLowerLeg", new Vector3(0f, -0.42f, 0f)),
            ("RightToes", "RightFoot", new Vector3(0f, -0.05f, 0.12f)),
        };

        static GameObject BlankAvatar(string url)
        {
            GameObject avatar = new GameObject("Avatar");
            avatar.AddComponent<Animator>();
            Transform armature = new GameObject("Armature").transform;
            armature.SetParent(avatar.transform, false);
            var made = new System.Collections.Generic.Dictionary<string, Transform>();
            foreach (var (bone, parent, at) in s_Bones)
            {
                Transform t = new GameObject(bone).transform;
                t.SetParent(parent == null ? armature : made[parent], false);
                t.localPosition = at;
                made[bone] = t;
            }
            return avatar;
        }
    }
}
