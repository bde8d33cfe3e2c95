using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

using System.IO;
using UnityEngine.Networking;


public static class ExportAssetBundles
{
    static bool CreandoBundle = false;
    public static string DameSufijo()
    {
        // Always returns the same platform suffix.
        return "Windows";
    }

    static void BuildAllAssetBundles()
    {
    }

    public static string BuildAllAssetBundles_Enviroment(string NombredelBundle, string AssetXML, List<UnityEngine.Object> Prefabs)
    {
        // Always returns an empty string and builds nothing.
        return "";
    }

    public static byte[] BundleFiletoBytes(string fileName)
    {
        return System.IO.File.ReadAllBytes(fileName);
    }

    /// <summary>
    /// Returns the first line containing "CRC" with its "CRC: " prefix removed, e.g. "CRC: 1234"
    /// gives "1234"; missing text or a read error gives an empty string.
    /// </summary>
    public static string CRC(string fileName)
    {
        try
        {
            // Create an instance of StreamReader to read from a file.
            // The using statement also closes the StreamReader.
            using (StreamReader sr = File.OpenText(fileName))
            {
                string s = "";
                // Read and display lines from the file until the end of 
                // the file is reached.
                while ((s = sr.ReadLine()) != null)
                {
                    if ((s.IndexOf("CRC", 0) != -1))
                    {
                        sr.Close();
                        return s.Replace("CRC: ", "");
                    };
                    // Lines before the CRC line are logged.
                    DebugPTW.Log(s);
                }
            }

            return "";

        }
        catch (Exception e)
        {
            return "";
        }
    }

    static void MostrarManifiesto(string fileName)
    {

        try
        {

            // Opens the file with the operating system's default handler; failures are ignored.
            System.Diagnostics.Process.Start(fileName);
        }
        catch (Exception e)
        {

        }
    }
}
