/*
 * Image filters that each read a Texture2D's pixels, process them into an array and publish a new
 * texture through TexturaResultado. The coroutine filters use CielaSpike Ninja yields: JumpToUnity
 * for reading pixels, creating textures and calling Apply, which Unity requires on the main
 * thread, and JumpBack to run the per-pixel loops on a background thread, reporting progress in
 * helperPTW.ProcesoAsincrono_Porcentaje. ColorBalance and Bitonal run synchronously on the
 * caller's thread. The byte-based filters treat each pixel as four consecutive bytes and name the
 * first three blue, green and red.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CielaSpike;
using UnityEngine.UI;

using System;

public class Texture2dFiltersPTW
{
	/// <summary>
	/// Shared by every filter: each one sets it to null on entry and assigns the new texture only
	/// at its end, so a caller polling TexturaResultado sees null until the latest filter finishes,
	/// and a later call replaces an earlier result.
	/// </summary>
	private Texture2D resultTexture2D;

	public Texture2D TexturaResultado { get { return resultTexture2D; } }

	/// <summary>
	/// Scales pSource by pScale using the chosen sampling mode. For example, a 100x50 source at 0.5
	/// gives a 50x25 texture, and vPixelSize becomes (2,2), the source pixels covered by each
	/// destination pixel.
	/// </summary>
	public IEnumerator ResizeTexture(Texture2D pSource, ImageFilterMode pFilterMode, float pScale)
	{
		yield return Ninja.JumpToUnity;
		helperPTW.ProcesoAsincrono_Porcentaje = 0;

		//*** Variables
		resultTexture2D = null;
		// GetPixels returns rows in order, so pixel (x,y) sits at index y*width+x both here and in
		// aColor.
		Color[] aSourceColor = pSource.GetPixels(0);
		Vector2 vSourceSize = new Vector2(pSource.width, pSource.height);

		//*** New Size
		float xWidth = Mathf.RoundToInt(pSource.width * pScale);
		// Rounded to whole pixels but kept as float, so the x, y and centre math below runs in
		// floating point.
		float xHeight = Mathf.RoundToInt(pSource.height * pScale);

		//*** Make New
		Texture2D oNewTex = new Texture2D((int)xWidth, (int)xHeight, TextureFormat.RGBA32, false);

		//*** Make destination array
		int xLength = (int)xWidth * (int)xHeight;
		Color[] aColor = new Color[xLength];

		//*** Pixel Offset
		Vector2 vPixelSize = new Vector2(vSourceSize.x / xWidth, vSourceSize.y / xHeight);
		int i;
		Vector2 vCenter = new Vector2();

		// Everything up to SetPixels works only on the copied arrays, so it can run off the main
		// thread.
		yield return Ninja.JumpBack;
		//*** Loop through destination pixels and process
		for (i = 0; i < xLength; i++)
		{
			//*** Percentage
			helperPTW.ProcesoAsincrono_Porcentaje = ((float)i / (float)xLength);

			//*** Figure out x&y
			float x = (i % xWidth);
			// Destination coordinates from the flat index: for i = 51 in a 50-wide result, x = 1
			// and y = 1.
			float y = Mathf.Floor(i / xWidth);

			//*** Calculate Center
			vCenter.x = (x / xWidth) * vSourceSize.x;
			// Maps the destination pixel to its source position by proportion: (1,1) in a 50x25
			// result from a 100x50 source maps to (2,2).
			vCenter.y = (y / xHeight) * vSourceSize.y;

			//*** Do Based on mode
			//*** Nearest neighbour (testing)
			if (pFilterMode == ImageFilterMode.Nearest)
			{
				//*** Nearest neighbour (testing)
				vCenter.x = Mathf.Min(Mathf.Round(vCenter.x), vSourceSize.x - 1);
				// Rounding can reach the source size, so each coordinate is clamped to the last
				// column or row before it becomes an index; (2,2) gives index 2*100+2 = 202.
				vCenter.y = Mathf.Min(Mathf.Round(vCenter.y), vSourceSize.y - 1);

				//*** Calculate source index
				int xSourceIndex = (int)((vCenter.y * vSourceSize.x) + vCenter.x);

				//*** Copy Pixel
				aColor[i] = aSourceColor[xSourceIndex];
			}

			//*** Bilinear
			else if (pFilterMode == ImageFilterMode.Biliner)
			{
				//*** Get Ratios
				float xRatioX = vCenter.x - Mathf.Floor(vCenter.x);
				// The fractional parts of the source position are the blend weights, horizontal
				// between columns and vertical between rows.
				float xRatioY = vCenter.y - Mathf.Floor(vCenter.y);

				//*** Get Pixel index's
				int xIndexTL = (int)((Mathf.Floor(vCenter.y) * vSourceSize.x) + Mathf.Floor(vCenter.x));
				// Ceil picks the next column or row, clamped to the last one, so on the right or
				// bottom edge both neighbours are the same pixel and the blend reduces to that
				// pixel.
				int xIndexTR = (int)((Mathf.Floor(vCenter.y) * vSourceSize.x) + Mathf.Min(Mathf.Ceil(vCenter.x), vSourceSize.x - 1));
				int xIndexBL = (int)((Mathf.Min(Mathf.Ceil(vCenter.y), vSourceSize.y - 1) * vSourceSize.x) + Mathf.Floor(vCenter.x));
				int xIndexBR = (int)((Mathf.Min(Mathf.Ceil(vCenter.y), vSourceSize.y - 1) * vSourceSize.x) + Mathf.Min(Mathf.Ceil(vCenter.x), vSourceSize.x - 1));

				//*** Calculate Color
				aColor[i] = Color.Lerp(
					Color.Lerp(aSourceColor[xIndexTL], aSourceColor[xIndexTR], xRatioX),
					Color.Lerp(aSourceColor[xIndexBL], aSourceColor[xIndexBR], xRatioX),
					xRatioY
				);
			}

			//*** Average
			else if (pFilterMode == ImageFilterMode.Average)
			{
				//*** Calculate grid around point
				int xXFrom = (int)Mathf.Max(Mathf.Floor(vCenter.x - (vPixelSize.x * 0.5f)), 0);
				// The window of source pixels covered by the destination pixel, centred on vCenter
				// and clipped to the image, with exclusive upper bounds. For centre (2,2) and
				// pixel size (2,2), x and y each run 1..2, so four pixels are averaged.
				int xXTo = (int)Mathf.Min(Mathf.Ceil(vCenter.x + (vPixelSize.x * 0.5f)), vSourceSize.x);
				int xYFrom = (int)Mathf.Max(Mathf.Floor(vCenter.y - (vPixelSize.y * 0.5f)), 0);
				int xYTo = (int)Mathf.Min(Mathf.Ceil(vCenter.y + (vPixelSize.y * 0.5f)), vSourceSize.y);

				//*** Loop and accumulate
				Color oColorTemp = new Color();
				// Counts only the pixels actually summed, so a window clipped at the edge is
				// averaged over fewer samples.
				float xGridCount = 0;
				for (int iy = xYFrom; iy < xYTo; iy++)
				{
					for (int ix = xXFrom; ix < xXTo; ix++)
					{
						//*** Get Color
						oColorTemp += aSourceColor[(int)(((iy * vSourceSize.x) + ix))];

						//*** Sum
						xGridCount++;
					}
				}

				//*** Average Color
				aColor[i] = oColorTemp / (float)xGridCount;
			}
		}


		// Back on the main thread for SetPixels and Apply; only after that is resultTexture2D set.
		yield return Ninja.JumpToUnity;
		//*** Set Pixels
		oNewTex.SetPixels(aColor);
		oNewTex.Apply();


		resultTexture2D = oNewTex;

	}



	/// <summary>
	/// Per-channel morphology over a matrixSize square: dilation keeps each channel's largest value
	/// in the window, erosion the smallest. A channel whose apply flag is false keeps its source
	/// value, and alpha is always written as 255.
	/// </summary>
	public IEnumerator DilateAndErodeFilter( Texture2D sourceBitmap, int matrixSize, MorphologyType morphType, bool applyBlue = true, bool applyGreen = true, bool applyRed = true)
	{
		yield return Ninja.JumpToUnity;

		resultTexture2D = null;
		Color32[] pixelsColor = sourceBitmap.GetPixels32();
		byte[] pixelBuffer = helperPTW.Color32ToBytesArray(pixelsColor);
		byte[] resultBuffer = new byte[pixelBuffer.Length];
		resultTexture2D = null;
		 // Row length in bytes from an extension method; byte offsets below are row * stride +
		 // column * 4.
		 int sourceDataStride = sourceBitmap.Stride();
		 int sourceBitmapheight = sourceBitmap.height;
		 int sourceBitmapwidth = sourceBitmap.width;
		yield return Ninja.JumpBack;

		 // Half the window width: matrixSize 3 gives 1 and a 3x3 window, and an even size rounds
		 // down, so 4 also gives 3x3.
		 int filterOffset = (matrixSize - 1) / 2;
		int calcOffset = 0;
		int byteOffset = 0;


		byte blue = 0;
		 byte green = 0;
		 byte red = 0;


		byte morphResetValue = 0; // Empezamos con el valor mas bajo para dilatacion y probar cual de pixeles mas alto tiene el filtro
		if (morphType == MorphologyType.Erosion)
		{
			morphResetValue = 255; // Empezamos con 255 para erosion y probar cual de pixeles mas bajo tiene el filtro
		}

		// Rows and columns stop filterOffset pixels from every edge so the window stays inside the
		// buffer; those border pixels are never written and stay zero in resultBuffer.
		for (int offsetY = filterOffset; offsetY < sourceBitmapheight - filterOffset; offsetY++)
		{
			// Progress stays below 1, because the last row processed is height - filterOffset - 1.
			helperPTW.ProcesoAsincrono_Porcentaje = ((float)offsetY / (sourceBitmapheight - filterOffset));

			for (int offsetX = filterOffset; offsetX < sourceBitmapwidth - filterOffset; offsetX++)
			{
				byteOffset = offsetY * sourceDataStride + offsetX * 4;

				// Starting at 0 for dilation or 255 for erosion means the first comparison in the
				// window can only keep or replace it in the right direction.
				blue = morphResetValue;
				green = morphResetValue;
				red = morphResetValue;

				if (morphType == MorphologyType.Dilation)
				{
					for (int filterY = -filterOffset; filterY <= filterOffset; filterY++)
					{
						for (int filterX = -filterOffset; filterX <= filterOffset; filterX++)
						{
							// The centre offset shifted by the window position: 4 bytes per column
							// and one stride per row.
							calcOffset = byteOffset + filterX * 4 + filterY * sourceDataStride;

							if (pixelBuffer[calcOffset] > blue)
							{
								blue = pixelBuffer[calcOffset];
							}

							if (pixelBuffer[calcOffset + 1] > green)
							{
								green = pixelBuffer[calcOffset + 1];
							}

							if (pixelBuffer[calcOffset + 2] > red)
							{
								red = pixelBuffer[calcOffset + 2];
							}
						}
					}
				}
				// Erode
				else if (morphType == MorphologyType.Erosion)
				{
					for (int filterY = -filterOffset; filterY <= filterOffset; filterY++)
					{
						for (int filterX = -filterOffset; filterX <= filterOffset; filterX++)
						{
							calcOffset = byteOffset + filterX * 4 + filterY * sourceDataStride;

							if (pixelBuffer[calcOffset] < blue)
							{
								blue = pixelBuffer[calcOffset];
							}

							if (pixelBuffer[calcOffset + 1] < green)
							{
								green = pixelBuffer[calcOffset + 1];
							}

							if (pixelBuffer[calcOffset + 2] < red)
							{
								red = pixelBuffer[calcOffset + 2];
							}
						}
					}
				}


				// A disabled channel takes the centre pixel's original byte, discarding the window
				// result.
				if (applyBlue == false)
				{
					blue = pixelBuffer[byteOffset];
				}

				if (applyGreen == false)
				{
					green = pixelBuffer[byteOffset + 1];
				}

				if (applyRed == false)
				{
					red = pixelBuffer[byteOffset + 2];
				}

				resultBuffer[byteOffset] = blue;
				resultBuffer[byteOffset + 1] = green;
				resultBuffer[byteOffset + 2] = red;
				resultBuffer[byteOffset + 3] = 255;

			}
		}

		yield return Ninja.JumpToUnity;

		// Uses the source's size and format; resultBuffer supplies every pixel, including the
		// unwritten border.
		resultTexture2D = new Texture2D(sourceBitmap.width, sourceBitmapheight, sourceBitmap.format, false);


		pixelsColor = helperPTW.BytesArrayToColor32(resultBuffer);

		resultTexture2D.SetPixels32(pixelsColor);
		resultTexture2D.Apply();
	}

	/// <summary>
	/// Runs synchronously and writes back into pixelBuffer in place, leaving the alpha byte
	/// untouched. Each colour byte is scaled by 255 / level and clamped to 255, so level 255 leaves
	/// it unchanged. With level 128, 100 becomes 199 and 200 becomes 398, which is clamped to 255.
	/// </summary>
	public void ColorBalance( Texture2D sourceBitmap, byte blueLevel, byte greenLevel, byte redLevel )
	{
		resultTexture2D = null;
		Color32[] pixelsColor = sourceBitmap.GetPixels32();
		byte[] pixelBuffer = helperPTW.Color32ToBytesArray(pixelsColor);
		byte[] resultBuffer = new byte[pixelBuffer.Length];
		resultTexture2D = null;
		int sourceDataStride = sourceBitmap.Stride();

		float blue = 0;
		float green = 0;
		float red = 0;

		float blueFactor = blueLevel;
		float greenFactor = greenLevel;
		float redFactor = redLevel;

		for (int i = 0; i + 4 <= pixelBuffer.Length; i += 4)
		{
			// Hacemos operaciones en float para poder controlar mayores de 255
			blue = (255f / blueFactor) * pixelBuffer[i];
			green = (255f / greenFactor) * pixelBuffer[i + 1];
			red = (255f / redFactor) * pixelBuffer[i + 2];

			// Controlamos los rangos de los valores del pixel
			if (blue > 255)
			{ blue = 255; }
			else if (blue < 0)
			{ blue = 0; }

			if (green > 255)
			{ green = 255; }
			else if (green < 0)
			{ green = 0; }

			if (red > 255)
			{ red = 255; }
			else if (red < 0)
			{ red = 0; }

			pixelBuffer[i] = (byte)blue;
			pixelBuffer[i + 1] = (byte)green;
			pixelBuffer[i + 2] = (byte)red;
		}

		resultTexture2D = new Texture2D(sourceBitmap.width, sourceBitmap.height, sourceBitmap.format, false);


		pixelsColor = helperPTW.BytesArrayToColor32(pixelBuffer);

		resultTexture2D.SetPixels32(pixelsColor);
		resultTexture2D.Apply();
	}

	/// <summary>
	/// Runs synchronously and sets each pixel to one of two colours by comparing the sum of its
	/// three colour bytes (0 to 765) with threshold; a sum equal to threshold counts as dark. Alpha
	/// bytes are left as they were.
	/// </summary>
	public void Bitonal(Texture2D sourceBitmap, Color32 darkColor, Color32 lightColor, int threshold )
	{
		//cambiamos los colores que vienen de GIMP
		darkColor = new Color32(darkColor.b, darkColor.g, darkColor.r, 255);
		lightColor = new Color32(lightColor.b, lightColor.g, lightColor.r, 255);

		resultTexture2D = null;
		Color32[] pixelsColor = sourceBitmap.GetPixels32();
		byte[] pixelBuffer = helperPTW.Color32ToBytesArray(pixelsColor);
		byte[] resultBuffer = new byte[pixelBuffer.Length];
		resultTexture2D = null;
		int sourceDataStride = sourceBitmap.Stride();


		for (int i = 0; i + 4 <= pixelBuffer.Length; i += 4)
		{
			// Si la suma de RGB es igual o inferior al threshold ponemos el color negro
			if ((pixelBuffer[i] + pixelBuffer[i + 1] + pixelBuffer[i + 2]) <= threshold)
			{
				pixelBuffer[i] = darkColor.b;
				pixelBuffer[i + 1] = darkColor.g;
				pixelBuffer[i + 2] = darkColor.r;
			}
			// si no ponemos el color blanco
			else
			{
				pixelBuffer[i] = lightColor.b;
				pixelBuffer[i + 1] = lightColor.g;
				pixelBuffer[i + 2] = lightColor.r;
			}
		}

		resultTexture2D = new Texture2D(sourceBitmap.width, sourceBitmap.height, sourceBitmap.format, false);


		pixelsColor = helperPTW.BytesArrayToColor32(pixelBuffer);

		resultTexture2D.SetPixels32(pixelsColor);
		resultTexture2D.Apply();
	}

	/// <summary>
	/// Each colour byte below its channel threshold becomes 255 minus itself; bytes at or above it
	/// are kept. With a threshold of 128, 40 becomes 215 and 200 stays 200.
	/// </summary>
	public IEnumerator Solarise( Texture2D sourceBitmap, byte blueValue, byte greenValue, byte redValue )
	{
		yield return Ninja.JumpToUnity;

		resultTexture2D = null;
		Color32[] pixelsColor = sourceBitmap.GetPixels32();
		byte[] pixelBuffer = helperPTW.Color32ToBytesArray(pixelsColor);
		byte[] resultBuffer = new byte[pixelBuffer.Length];
		resultTexture2D = null;
		 int sourceDataStride = sourceBitmap.Stride();


		yield return Ninja.JumpBack;

		// Convertimos al formato en que GIMP contempla el solarise
		byte aux = blueValue;
		blueValue = redValue;
		redValue = aux;
		byte resetValue = 255;


		for (int i = 0; i + 4 <= pixelBuffer.Length; i += 4)
		{
			if (pixelBuffer[i] < blueValue)
			{
				pixelBuffer[i] = (byte)(resetValue - pixelBuffer[i]);
			}
			if (pixelBuffer[i + 1] < greenValue)
			{
				pixelBuffer[i + 1] = (byte)(resetValue - pixelBuffer[i + 1]);
			}
			if (pixelBuffer[i + 2] < redValue)
			{
				pixelBuffer[i + 2] = (byte)(resetValue - pixelBuffer[i + 2]);
			}
		}

		yield return Ninja.JumpToUnity;

		resultTexture2D = new Texture2D(sourceBitmap.width, sourceBitmap.height, sourceBitmap.format, false);


		pixelsColor = helperPTW.BytesArrayToColor32(pixelBuffer);

		resultTexture2D.SetPixels32(pixelsColor);
		resultTexture2D.Apply();
	}


	/// <summary>
	/// Scales each colour byte's distance from mid-grey by ((100 + threshold) / 100)^2 and clamps
	/// the result to 0..255. Threshold 0 gives a factor of 1 and no change. Threshold 50 gives
	/// 2.25, turning 100 into 65 and 200 into about 290, which is clamped to 255. Threshold -100
	/// gives 0, so every byte becomes 127.
	/// </summary>
	public IEnumerator Contrast( Texture2D sourceBitmap, int threshold )
	{
		yield return Ninja.JumpToUnity;
		resultTexture2D = null;
		Color32[] pixelsColor = sourceBitmap.GetPixels32();
		byte[] pixelBuffer = helperPTW.Color32ToBytesArray(pixelsColor);
		byte[] resultBuffer = new byte[pixelBuffer.Length];
		resultTexture2D = null;
		int sourceDataStride = sourceBitmap.Stride();



		yield return Ninja.JumpBack;

		double contrast = Math.Pow((100.0 + threshold) / 100.0, 2);
		double blue=0;
		double green=0;
		double red= 0;
		for (int i = 0; i + 4 <= pixelBuffer.Length; i += 4)
		{
			helperPTW.ProcesoAsincrono_Porcentaje = ((float)i / pixelBuffer.Length);

			blue = (((((pixelBuffer[i] / 255.0) - 0.5) * contrast) + 0.5) * 255.0);
			green = (((((pixelBuffer[i + 1] / 255.0) - 0.5) * contrast) + 0.5) * 255.0);
			red = (((((pixelBuffer[i + 2] / 255.0) - 0.5) * contrast) + 0.5) * 255.0);

			// Controlamos los rangos de los valores del pixel
			if (blue > 255)
			{ blue = 255; }
			else if (blue < 0)
			{ blue = 0; }

			if (green > 255)
			{ green = 255; }
			else if (green < 0)
			{ green = 0; }

			if (red > 255)
			{ red = 255; }
			else if (red < 0)
			{ red = 0; }

			pixelBuffer[i] = (byte)blue;
			pixelBuffer[i + 1] = (byte)green;
			pixelBuffer[i + 2] = (byte)red;
		}

		yield return Ninja.JumpToUnity;

		resultTexture2D = new Texture2D(sourceBitmap.width, sourceBitmap.height, sourceBitmap.format, false);


		pixelsColor = helperPTW.BytesArrayToColor32(pixelBuffer);

		resultTexture2D.SetPixels32(pixelsColor);
		resultTexture2D.Apply();
	}

	/// <summary>
	/// Replaces each interior pixel with the median pixel of its matrixSize window, choosing one
	/// whole neighbour rather than a median per channel. With grayscale set, the buffer is first
	/// reduced to grey with alpha 255. As in DilateAndErodeFilter, pixels within filterOffset of an
	/// edge are never written and stay zero.
	/// </summary>
	public IEnumerator MedianFilter( Texture2D sourceBitmap, int matrixSize, int bias = 0, bool grayscale = false )
	{
		yield return Ninja.JumpToUnity;
		resultTexture2D = null;
		Color32[] pixelsColor = sourceBitmap.GetPixels32();
		byte[] pixelBuffer = helperPTW.Color32ToBytesArray(pixelsColor);
		byte[] resultBuffer = new byte[pixelBuffer.Length];
		resultTexture2D = null;
		int sourceDataStride = sourceBitmap.Stride();
		int sourceBitmapheight = sourceBitmap.height;
		int sourceBitmapwidth = sourceBitmap.width;
		helperPTW.ProcesoAsincrono_Porcentaje = 0;
		yield return Ninja.JumpBack;

		// Si aplicamos desaturate aplicamos el escala de grises sin transparencias
		if (grayscale == true) 
		{
			float blue = 0;
			// Weights .11, .59 and .3 on bytes 0, 1 and 2; all three bytes then receive the same
			// grey value.
			for (int i = 0; i < pixelBuffer.Length; i += 4)
			{
				blue = (pixelBuffer[i] * .11f);
				blue += (pixelBuffer[i + 1] * .59f);
				blue += (pixelBuffer[i + 2] * .3f);
				pixelBuffer[i] = (byte)blue;
				pixelBuffer[i + 1] = pixelBuffer[i];
				pixelBuffer[i + 2] = pixelBuffer[i];
				pixelBuffer[i + 3] = 255;
			}
		}
		

		 int filterOffset = (matrixSize - 1) / 2;
		int calcOffset = 0;
		int byteOffset = 0;

		List<int> neighbourPixels = new List<int>();
		byte[] middlePixel;

		for (int offsetY = filterOffset; offsetY < sourceBitmapheight - filterOffset; offsetY++)
		{
			helperPTW.ProcesoAsincrono_Porcentaje = ((float)offsetY / (sourceBitmapheight - filterOffset));

			for (int offsetX = filterOffset; offsetX < sourceBitmapwidth - filterOffset; offsetX++)
			{
				byteOffset = offsetY * sourceDataStride + offsetX * 4;
				neighbourPixels.Clear();

				for (int filterY = -filterOffset; filterY <= filterOffset; filterY++)
				{
					for (int filterX = -filterOffset; filterX <= filterOffset; filterX++)
					{
						calcOffset = byteOffset + (filterX * 4) + (filterY * sourceDataStride);

						// Reads each pixel's four bytes as one 32-bit integer, so sorting orders
						// whole pixels by that integer; with little-endian byte order, byte 3 is
						// the most significant, then byte 2, and so on.
						neighbourPixels.Add(BitConverter.ToInt32(pixelBuffer, calcOffset));
					}
				}

				neighbourPixels.Sort();

				// Count / 2 is the middle of an odd-sized window: 3x3 gives 9 values and index 4,
				// the fifth smallest; GetBytes turns it back into the same four bytes.
				middlePixel = BitConverter.GetBytes(neighbourPixels[neighbourPixels.Count / 2]);

				resultBuffer[byteOffset] = middlePixel[0];
				resultBuffer[byteOffset + 1] = middlePixel[1];
				resultBuffer[byteOffset + 2] = middlePixel[2];
				resultBuffer[byteOffset + 3] = middlePixel[3];
			}
		}
		yield return Ninja.JumpToUnity;
		resultTexture2D = new Texture2D(sourceBitmap.width, sourceBitmapheight, sourceBitmap.format, false);


		pixelsColor = helperPTW.BytesArrayToColor32(resultBuffer);

		resultTexture2D.SetPixels32(pixelsColor);
		resultTexture2D.Apply();

	}

	/// <summary>
	/// Selects the operation in DilateAndErodeFilter; both share one loop and differ only in the
	/// reset value and the direction of the comparison.
	/// </summary>
	public enum MorphologyType : int
	{
		Dilation = 0,
		Erosion = 1
	}

}
