using System.Collections.Generic;
using Unity.Collections;
using Unity.Collections.LowLevel.Unsafe;
using UnityEngine;
public static class NativeArrayExtension {

    /// <summary>
    /// Copies element memory as is, so the bytes follow T's in-memory layout and host byte order.
    /// Result length is Length * SizeOf&lt;T&gt;().
    /// </summary>
    public static byte[] ToRawBytes<T>(this NativeArray<T> arr) where T : struct {
        // Create a slice of NativeArray w/ element type byte
        NativeSlice<byte> byteSlice = new NativeSlice<T>(arr).SliceConvert<byte>();
        // Create a managed array
        var bytes = new byte[byteSlice.Length];
        
        // Copy the raw bytes of the struct array to the managed array
        byteSlice.CopyTo(bytes);
        return bytes;
    }

    /// <summary>
    /// SliceConvert needs bytes.Length to be a multiple of SizeOf&lt;T&gt;(), and CopyTo needs the
    /// resulting count to equal arr.Length.
    /// </summary>
    public static void CopyFromRawBytes<T>(this NativeArray<T> arr, byte[] bytes) where T : struct {
        // Reinterpret the byte array as struct
        var managedArray = new NativeArray<byte>(bytes, Allocator.Temp);
        var tArraySlice = new NativeSlice<byte>(managedArray).SliceConvert<T>();
        
        // The Copy functions calls here uses a fast internal memcpy to copy the underlying raw buffers
        tArraySlice.CopyTo(arr);
    }

    /// <summary>
    /// Returns a new array from allocator that the caller owns; neither input is changed. When
    /// alfinal is true, data goes after arr, otherwise before it. The length checks skip Copy for
    /// empty inputs.
    /// </summary>
    public static NativeArray<T> AddNativeArray<T>(this NativeArray<T> arr, NativeArray<T> data, Allocator allocator, bool alfinal = true) where T:struct{
        NativeArray<T> resultadotmp = new NativeArray<T>(arr.Length + data.Length, allocator, NativeArrayOptions.UninitializedMemory);
        if (alfinal) {
            if(arr.Length != 0)
                NativeArray<T>.Copy(arr, 0, resultadotmp, 0, arr.Length);
            if(data.Length != 0)
                NativeArray<T>.Copy(data, 0, resultadotmp, arr.Length, data.Length);
        } else {
            if(data.Length != 0)
                NativeArray<T>.Copy(data, 0, resultadotmp, 0, data.Length);
            if(arr.Length != 0)
                NativeArray<T>.Copy(arr, 0, resultadotmp, data.Length, arr.Length);
        }
        return resultadotmp;
    }

    public static NativeArray<T> FromRawBytes<T>(byte[] bytes, Allocator allocator) where T : struct {
        // Create an uninitialized native array with the correct byte length and type
        var size = UnsafeUtility.SizeOf<T>();
        // Integer division. Example: 8 bytes with a 4-byte T gives 2 elements.
        var nCount = bytes.Length / UnsafeUtility.SizeOf<T>();
        var nativeArray = new NativeArray<T>(nCount, allocator, NativeArrayOptions.UninitializedMemory);

        CopyFromRawBytes(nativeArray, bytes);
        return nativeArray;
    }


}
