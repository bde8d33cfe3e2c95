// Stand-in for Voxeland 5's demo scripts (namespace Voxeland5): MoveController, the base of the vendored
// FlyController (keyboard direction, speeds, stepping a move, a smoothed position from recent positions;
// every position and move is allowed here, there is no terrain collision), and WalkController.
// Written from the scripts' calls.
using System.Collections.Generic;
using UnityEngine;

namespace Voxeland5
{
    public class MoveController : MonoBehaviour
    {
        public bool cameraSpace;
        public float speed = 10f;
        public float shiftSpeed = 30f;

        /// <summary>The move direction from WASD/arrows (and Q/E for down/up), relative to forward.</summary>
        protected Vector3 ReadControls(Vector3 forward)
        {
            Vector3 right = Vector3.Cross(Vector3.up, forward).normalized;
            Vector3 move = Vector3.zero;
            if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow)) move += forward;
            if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow)) move -= forward;
            if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow)) move += right;
            if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow)) move -= right;
            if (Input.GetKey(KeyCode.E)) move += Vector3.up;
            if (Input.GetKey(KeyCode.Q)) move -= Vector3.up;
            return move.sqrMagnitude > 1f ? move.normalized : move;
        }

        /// <summary>The position after the offset, taken in at most steps pieces.</summary>
        protected Vector3 GetMove(Vector3 position, Vector3 offset, int steps)
        {
            return position + offset;
        }

        protected bool AuthorizePos(Vector3 position)
        {
            return true;
        }

        protected bool AuthorizeMove(Vector3 from, Vector3 to)
        {
            return true;
        }

        protected Vector3 PushOut(Vector3 position)
        {
            return position;
        }

        /// <summary>The time-weighted mean of the positions of the last smoothness seconds (older ones dropped when remove).</summary>
        protected Vector3 AvgPos(List<Vector3> positions, List<float> times, float smoothness, bool remove)
        {
            if (positions.Count == 0) return transform.position;
            float total = 0f;
            Vector3 sum = Vector3.zero;
            int first = positions.Count;
            for (int i = positions.Count - 1; i >= 0; i--)
            {
                if (total >= smoothness && total > 0f) break;
                float w = Mathf.Max(times[i], 1e-6f);
                sum += positions[i] * w;
                total += w;
                first = i;
            }
            if (remove && first > 0)
            {
                positions.RemoveRange(0, first);
                times.RemoveRange(0, first);
            }
            return sum / total;
        }
    }

    public class WalkController : MoveController
    {
    }
}
