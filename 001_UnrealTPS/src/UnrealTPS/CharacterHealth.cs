// Stand-in for the TPC Engine kit (author-modified; not in the tree): CharacterHealth, a character's health and its damage overlay image.
// Written from the scripts' calls.
using UnityEngine;
using UnityEngine.UI;

namespace UnrealTPS
{
    public class CharacterHealth : MonoBehaviour
    {
        public float Health = 100f;
        public float startHealth = 100f;
        public Image damageImage;
    }
}
