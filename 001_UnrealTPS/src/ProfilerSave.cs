/*
 * On start, uncaps the frame rate and enables profiling, logging binary data to the file Profiler.
 */
using UnityEngine;
using UnityEngine.Profiling;

public class ProfilerSave : MonoBehaviour
{
    void Start()
    {
        Application.targetFrameRate = -1;
        Profiler.logFile = "Profiler";
        Profiler.enableBinaryLog = true;
        Profiler.enabled = true;
    }

    // Update is called once per frame
    void Update()
    {

    }

}
