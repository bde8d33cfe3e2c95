// Stand-in for Unity: UnityEngine.Sprite (a rectangle of a texture with a pivot; holds no mesh).
using System;

namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        Texture2D m_Texture;
        Rect m_Rect;
        Vector2 m_Pivot;       // in pixels from the rect's bottom-left corner, as Unity reports it
        float m_PixelsPerUnit = 100f;

        internal Sprite() { }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            if (texture == null) throw new ArgumentNullException(nameof(texture));
            if (rect.x < 0 || rect.y < 0 || rect.xMax > texture.width || rect.yMax > texture.height)
            {
                Debug.LogError("Could not create sprite (" + rect.x + ", " + rect.y + ", " + rect.width + ", " + rect.height + ") from a " + texture.width + "x" + texture.height + " texture.");
                return null;
            }
            return new Sprite
            {
                m_Texture = texture,
                m_Rect = rect,
                m_Pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
                m_PixelsPerUnit = pixelsPerUnit <= 0f ? 100f : pixelsPerUnit,
            };
        }

        public Texture2D texture => m_Texture;
        public Rect rect => m_Rect;
        /// <summary>
        /// Always the rect given to Create in this stub; in Unity the rect on the texture can
        /// differ for a sprite packed in an atlas, and reading it throws when that packing is
        /// tight.
        /// </summary>
        public Rect textureRect => m_Rect;
        public Vector2 pivot => m_Pivot;

        /// <summary>The sprite's box in local units (pivot at the origin).</summary>
        public Bounds bounds
        {
            get
            {
                Vector2 size = new Vector2(m_Rect.width, m_Rect.height) / m_PixelsPerUnit;
                Vector2 c = (new Vector2(m_Rect.width * 0.5f, m_Rect.height * 0.5f) - m_Pivot) / m_PixelsPerUnit;
                return new Bounds(new Vector3(c.x, c.y, 0f), new Vector3(size.x, size.y, 0f));
            }
        }
    }
}
