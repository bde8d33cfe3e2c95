/*
 * Draws editor gizmos, while the object is selected, that show how points on the border of the
 * square from -1 to 1 map onto a circle. Each border point is drawn black, its mapped point white,
 * a yellow line joins them, and a gray line runs from the mapped point to the origin.
 */
using UnityEngine;

public class CircleGizmo : MonoBehaviour
{
	public int resolution = 10;

    private void OnDisable()
    {
        DebugPTW.Log("disabled");
    }
    void OnDrawGizmosSelected()
	{
		// The step n splits the side length of 2 into resolution parts. With resolution 10, n is
		// 0.2: the top and bottom rows get 11 points each, and the sides get the 9 inner points
		// each, so corners are not drawn twice.
		float n = 2f / resolution;
		for (int i = 0; i <= resolution; i++)
		{
			ShowPoint(i * n - 1f, -1);
			ShowPoint(i * n - 1f, 1);
		}
        for (int i = 1; i < resolution; i++)
        {
            ShowPoint(-1, i * n - 1f);
            ShowPoint(1, i * n - 1f);
        }
    }

    void ShowPoint(float x, float y)
    {
        Vector2 square = new Vector2(x, y);
        Vector2 circle;
        // The mapping x·sqrt(1 − y²/2) keeps edge midpoints fixed, so (1,0) stays at (1,0). It
        // pulls corners in to radius 1, so (1,1) becomes about (0.707, 0.707).
        circle.x = square.x * Mathf.Sqrt(1f - square.y * square.y * 0.5f);
        circle.y = square.y * Mathf.Sqrt(1f - square.x * square.x * 0.5f);
        Gizmos.color = Color.black;
        Gizmos.DrawSphere(square, 0.025f);
        Gizmos.color = Color.white;
        Gizmos.DrawSphere(circle, 0.025f);
        Gizmos.color = Color.yellow;
        Gizmos.DrawLine(square, circle);
        Gizmos.color = Color.gray;
        Gizmos.DrawLine(circle, Vector2.zero);
    }
}
