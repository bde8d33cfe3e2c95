// Stand-in for Voxeland 5's editor GUI helper (namespace Voxeland5): Layout, the inspector layout the
// vendored type lists draw with, and Layout.ILayered. Plain: nothing is drawn; buttons are never
// pressed and fields keep their values. Written from the scripts' calls.
using UnityEngine;

namespace Voxeland5
{
    public class Layout
    {
        public interface ILayered
        {
        }

        public int margin;
        public int rightMargin;
        public Rect field = new Rect(0, 0, 300, 18);
        private float cursorY;

        /// <summary>Starts a new row of the given height.</summary>
        public void Par(int height = 18)
        {
            cursorY += height;
        }

        /// <summary>The rect of the next width pixels of the row.</summary>
        public Rect Inset(float width)
        {
            return new Rect(margin, cursorY, width, 18);
        }

        public string EditableLabel(string text, Rect rect)
        {
            return text;
        }

        public void Field(ref Transform value, string label, Rect rect)
        {
        }

        public bool Button(string label, Rect rect, string icon)
        {
            return false;
        }
    }
}
