// Stand-in for the star-effect asset's starFxController: plays its three coin sounds. Plain.
// Written from the scripts' calls.
using UnityEngine;

public class starFxController : MonoBehaviour
{
    private AudioClip[] clips = new AudioClip[0];

    public void Init(AudioClip coin1, AudioClip coin2, AudioClip coin3)
    {
        clips = new[] { coin1, coin2, coin3 };
    }
}
