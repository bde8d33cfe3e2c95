using System;
using UnityEngine;

public class Checkpoint : MonoBehaviour
{
    public System.Action CheckpointActivated;

    // Start is called before the first frame update
    private void Start()
    {
        
    }

    // Update is called once per frame
    private void Update()
    {
        
    }

    /// <summary>
    /// This fires on every collider entering the trigger, once per entry.
    /// </summary>
    private void OnTriggerEnter()
    {
        DebugPTW.Log("Activate");
        if (CheckpointActivated != null)
        {
            CheckpointActivated.Invoke();
            
        }
    }
}
