using UnityEngine; 
public class ResetPosition : MonoBehaviour
{
    private Vector3 startPosition;
    public float distanceToReset = 5f;
    // Start is called before the first frame update
    void Start()
    {
        // Start is stored in world space, so moving the parent later does not move the return
        // point.
        startPosition = transform.position;    }

    // Update is called once per frame
    void Update()
    {
        // Uses >= so a move of exactly distanceToReset, 5 units by default, already snaps the
        // object back.
        if (Vector3.Distance(startPosition, transform.position) >= distanceToReset)
        {
            transform.position = startPosition;
        }
    }
}
