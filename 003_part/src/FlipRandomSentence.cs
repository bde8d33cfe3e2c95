/*
 * Gives every flip display in countText a random entry from its own contentText and switches to
 * it, passing false as the second argument.
 */
using UnityEngine;

public class FlipRandomSentence : MonoBehaviour
{
    public FlipBase[] countText;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void StartRandom()
    {
        for (int i = 0; i < countText.Length; i++)
        {
            // Random.Range with int bounds excludes the upper bound, so the index runs from 1 to
            // Length-1 and entry 0 is never picked.
            int indexRan = Random.Range(1, countText[i].contentText.Length);
            countText[i].ChangeToCountIndex(indexRan, false);
        }
    }

}
