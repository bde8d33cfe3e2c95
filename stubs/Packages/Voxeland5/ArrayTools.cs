// Stand-in for Voxeland 5's plugin helpers (namespace Voxeland5): ArrayTools (grow, insert, remove and
// swap array elements, for real), TextureArrayTools (one layer of a texture array) and Texture2D.ResizedClone.
// Written from the scripts' calls.
using System;
using UnityEngine;

namespace Voxeland5
{
    public static class ArrayTools
    {
        public static void Add<T>(ref T[] array)
        {
            Insert(ref array, array == null ? 0 : array.Length, default);
        }

        public static void Insert<T>(ref T[] array, int position, T item)
        {
            array = array ?? new T[0];
            position = Math.Max(0, Math.Min(position, array.Length));
            var result = new T[array.Length + 1];
            Array.Copy(array, 0, result, 0, position);
            result[position] = item;
            Array.Copy(array, position, result, position + 1, array.Length - position);
            array = result;
        }

        public static void RemoveAt<T>(ref T[] array, int position)
        {
            if (array == null || position < 0 || position >= array.Length) return;
            var result = new T[array.Length - 1];
            Array.Copy(array, 0, result, 0, position);
            Array.Copy(array, position + 1, result, position, array.Length - position - 1);
            array = result;
        }

        public static void Switch<T>(T[] array, int a, int b)
        {
            if (array == null || a < 0 || b < 0 || a >= array.Length || b >= array.Length) return;
            T tmp = array[a];
            array[a] = array[b];
            array[b] = tmp;
        }
    }

    public static class TextureArrayTools
    {
        /// <summary>Layer index of the texture array (the stand-in keeps texture arrays as Texture2D[]); null when missing.</summary>
        public static Texture2D GetTexture(Texture2D[] textureArray, int index, bool readable)
        {
            if (textureArray == null || index < 0 || index >= textureArray.Length) return null;
            return textureArray[index];
        }
    }

    public static class TextureExtensionsVoxeland
    {
        /// <summary>A copy of the texture at another size (nearest pixel).</summary>
        public static Texture2D ResizedClone(this Texture2D texture, int width, int height)
        {
            width = Math.Max(1, width);
            height = Math.Max(1, height);
            var clone = new Texture2D(width, height);
            clone.name = texture.name;
            var pixels = new Color[width * height];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                    pixels[y * width + x] = texture.GetPixel(x * texture.width / width, y * texture.height / height);
            clone.SetPixels(pixels);
            clone.Apply();
            return clone;
        }
    }
}
