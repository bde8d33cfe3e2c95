using System;
using UnityEngine;


/// <summary>
/// Immediate-mode drawing through GL and IMDraw. Color and matrix belong to each instance, while
/// the clipping state is static and shared by all instances.
/// </summary>
public class PTWGizmos
{
	protected static bool clippingEnabled = false;

	protected static Rect clippingBounds = default(Rect);


	public Material lineMaterial = null;

	private Color _Color;

	public Matrix4x4 _matrix;

	public PTWGizmos() { }
	public PTWGizmos(Material Mat)
	{
		lineMaterial = Mat;
		AplicarMaterial();

	}
	public Color color
	{
		get
		{
			return _Color;
		}
		set
		{
			// SetPass runs only when the color actually changes.
			if (_Color != value)
			{
				_Color = value;
				AplicarMaterial();
			}
		}
	}

	public Matrix4x4 matrix
	{
		get
		{
			return this._matrix;
		}
		set
		{
			this._matrix = value;
		}
	}

	public void CrearLineMaterial()
	{
		if (lineMaterial == null)
		{
			lineMaterial = new Material(Shader.Find("XZGrid"));
		}
	}

	public void DrawCube(Vector3 center, Vector3 size, Color Color)
	{
		IMDraw.Box3D(center, size, Color, 0f, null);
	}

	public void DrawLine(Vector3 From, Vector3 To, bool AplicarMatrix = true)
	{
		// Push and pop keep the MultMatrix from affecting later GL drawing.
		GL.PushMatrix();
		if (AplicarMatrix)
			GL.MultMatrix(matrix);
		if (lineMaterial == null)
		{
			CrearLineMaterial();
		}
		lineMaterial.SetPass(0);
		// Mode 1 is GL.LINES.
		GL.Begin(1);
		GL.Color(_Color);
		GL.Vertex(From);
		GL.Vertex(To);
		GL.End();
		GL.PopMatrix();
	}

	public void DrawBox(Vector3 LT, Vector3 RT, Vector3 LB, Vector3 RB, bool AplicarMatrix = true)
	{
		GL.PushMatrix();
		if (AplicarMatrix)
			GL.MultMatrix(matrix);
		if (lineMaterial == null)
		{
			CrearLineMaterial();
		}
		lineMaterial.SetPass(0);
		// Mode 7 is GL.QUADS, so the four corners form one filled quad.
		GL.Begin(7);
		GL.Color(_Color);
		GL.Vertex(LT);
		GL.Vertex(RT);
		GL.Vertex(RB);
		GL.Vertex(LB);
		GL.End();
		GL.PopMatrix();
	}

	public void DrawTriangle(Vector3 Origen, Vector3 RT, Vector3 LT, bool AplicarMatrix = true)
	{
		GL.PushMatrix();
		if (AplicarMatrix)
			GL.MultMatrix(matrix);
		if (lineMaterial == null)
		{
			CrearLineMaterial();
		}
		lineMaterial.SetPass(0);
		// Mode 4 is GL.TRIANGLES.
		GL.Begin(4);
		GL.Color(_Color);
		GL.Vertex(Origen);
		GL.Vertex(RT);
		GL.Vertex(LT);
		GL.End();
		GL.PopMatrix();
	}
	/// <summary>
	/// Handles one boundary of parametric clipping. p is the segment's rate toward the boundary and
	/// q is the start's distance inside it. The kept range [u1, u2] narrows, or the segment is
	/// rejected. With p equal to 0 the segment is parallel and survives only if q is not negative.
	/// </summary>
	protected bool clip_test(float p, float q, ref float u1, ref float u2)
	{
		bool result = true;
		if (p < 0.0)
		{
			float ratio = q / p;
			if (ratio > u2)
			{
				result = false;
			}
			else if (ratio > u1)
			{
				u1 = ratio;
			}
		}
		else if (p > 0.0)
		{
			float ratio = q / p;
			if (ratio < u1)
			{
				result = false;
			}
			else if (ratio < u2)
			{
				u2 = ratio;
			}
		}
		else if (q < 0.0)
		{
			result = false;
		}
		return result;
	}
	/// <summary>
	/// Clips the segment to bounds in x and y only and leaves z as is. Returns false when no part
	/// lies inside. For x from -5 to 5 against xMin 0 and xMax 10, dx is 10, tStart becomes 0.5, and
	/// p1.x becomes 0.
	/// </summary>
	protected bool segment_rect_intersection(Rect bounds, ref Vector3 p1, ref Vector3 p2)
	{
		float tStart = 0f;
		float tEnd = 1f;

		float dx = p2.x - p1.x;
		if (this.clip_test(-dx, p1.x - bounds.xMin, ref tStart, ref tEnd) && this.clip_test(dx, bounds.xMax - p1.x, ref tStart, ref tEnd))
		{
			float dy = p2.y - p1.y;
			if (this.clip_test(-dy, p1.y - bounds.yMin, ref tStart, ref tEnd) && this.clip_test(dy, bounds.yMax - p1.y, ref tStart, ref tEnd))
			{
				// p2 must be moved before p1, since both are computed from the unclipped p1.
				if (tEnd < 1.0)
				{
					p2.x = p1.x + tEnd * dx;
					p2.y = p1.y + tEnd * dy;
				}
				if (tStart > 0.0)
				{
					p1.x += tStart * dx;
					p1.y += tStart * dy;
				}
				return true;
			}
		}
		return false;
	}

	public void BeginGroup(Rect position)
	{
		clippingEnabled = true;
		// Bounds are group-local because GUI.BeginGroup moves the origin to position.
		clippingBounds = new Rect(0f, 0f, position.width, position.height);
		GUI.BeginGroup(position);
	}

	public void EndGroup()
	{
		GUI.EndGroup();
		clippingBounds = new Rect(0f, 0f, (float)Screen.width, (float)Screen.height);
		clippingEnabled = false;
	}
	public void AplicarMaterial()
	{
		if (lineMaterial == null)
		{
			CrearLineMaterial();
		}
		lineMaterial.SetColor("_Color", _Color);
		lineMaterial.SetPass(0); // Muy impordante que uno de los dos pase... Cuando hay duplicados de lineMaterial es probable que no se aplique bien
	}

	public void DrawLine(Vector3 start, Vector3 end, Color color, float width, Vector3 Normal)
	{
		if (Event.current == null)
		{
			return;
		}
		// Only Repaint events draw. Layout and input passes return, so calls outside OnGUI draw
		// nothing.
		if (Event.current.type != EventType.Repaint)
		{
			return;
		}
		if (clippingEnabled && !segment_rect_intersection(clippingBounds, ref start, ref end))
		{
			return;
		}
		if (lineMaterial == null)
		{
			CrearLineMaterial();
		}
		if (lineMaterial.color != color)
		{
			lineMaterial.color = color;
			lineMaterial.SetPass(0);
		}
		// Apply the line material
		lineMaterial.SetPass(0);


		Vector3 AnclajeCorregido;
		// A width of exactly 1 draws a single GL line. Any other width draws a quad reaching width
		// along Normal on each side. Normal is not normalized, so its length scales the band:
		// width 3 with Vector3.forward spans 6 units in z.
		if (width == 1f)
		{
			GL.Begin(1);
			GL.Color(color);
			AnclajeCorregido = new Vector3(start.x, start.y, start.z);
			Vector3 AnclajeFinalCorregido = new Vector3(end.x, end.y, end.z);
			GL.Vertex(AnclajeCorregido);
			GL.Vertex(AnclajeFinalCorregido);
		}
		else
		{
			GL.Begin(7);
			GL.Color(color);

			Vector3 offset = Normal * width;
			Vector3 inicioNormalizado = new Vector3(start.x, start.y, start.z);
			Vector3 finalNormalizado = new Vector3(end.x, end.y, end.z);
			GL.Vertex(inicioNormalizado - offset);
			GL.Vertex(inicioNormalizado + offset);
			GL.Vertex(finalNormalizado + offset);
			GL.Vertex(finalNormalizado - offset);
		}
		GL.End();
	}
	public void DrawLine(Vector3 start, Vector3 end, Color color, float width = 1f)
	{
		DrawLine(start, end, color, width, Vector3.forward); //default
	}

	public void DrawBox(Rect box, Color color, float width)
	{
		Vector3 start = new Vector3(box.xMin, box.yMin);
		Vector3 topRight = new Vector3(box.xMax, box.yMin);
		Vector3 bottomRight = new Vector3(box.xMax, box.yMax);
		Vector3 bottomLeft = new Vector3(box.xMin, box.yMax);
		DrawLine(start, topRight, color, width);
		DrawLine(topRight, bottomRight, color, width);
		DrawLine(bottomRight, bottomLeft, color, width);
		DrawLine(bottomLeft, start, color, width);
	}
	public void DrawBox(Vector3 topLeftCorner, Vector3 bottomRightCorner, Color color, float width)
	{
		Rect box = new Rect(topLeftCorner.x, topLeftCorner.y, bottomRightCorner.x - topLeftCorner.x,
			bottomRightCorner.y - topLeftCorner.y);
		DrawBox(box, color, width);
	}

	/// <summary>
	/// Draw the outline of a box with the specified line color and width, as well as specified corner roundness.
	/// </summary>
	/// <param name="box">The screen rectangle be used to draw the box</param>
	/// <param name="radius">The roundness of the box corners. higher radius corresponds to a larger curvature for the corners.</param>
	/// <param name="color">The color of the box outline</param>
	/// <param name="width">the width of the box outline</param>
	public void DrawRoundedBox(Rect box, float radius, Color color, float width)
	{
		Vector3 topEdgeStart = new Vector3(box.xMin + radius, box.yMin);
		Vector3 topEdgeEnd = new Vector3(box.xMax - radius, box.yMin);
		Vector3 rightEdgeStart = new Vector3(box.xMax, box.yMin + radius);
		Vector3 rightEdgeEnd = new Vector3(box.xMax, box.yMax - radius);
		Vector3 bottomEdgeStart = new Vector3(box.xMax - radius, box.yMax);
		Vector3 bottomEdgeEnd = new Vector3(box.xMin + radius, box.yMax);
		Vector3 leftEdgeStart = new Vector3(box.xMin, box.yMax - radius);
		Vector3 leftEdgeEnd = new Vector3(box.xMin, box.yMin + radius);
		DrawLine(topEdgeStart, topEdgeEnd, color, width);
		DrawLine(rightEdgeStart, rightEdgeEnd, color, width);
		DrawLine(bottomEdgeStart, bottomEdgeEnd, color, width);
		DrawLine(leftEdgeStart, leftEdgeEnd, color, width);

		Vector3 startTangent;
		Vector3 endTangent;

		// Each corner is a cubic with handles radius/2 along the edges, so radius 10 puts the
		// handles 5 units from the ends. The corner chord is radius times 1.414, so with the
		// segment rule a radius below about 2.12 draws no corners.
		float handleLength = radius / 2f;

		startTangent = new Vector3(leftEdgeEnd.x, leftEdgeEnd.y - handleLength);
		endTangent = new Vector3(topEdgeStart.x - handleLength, topEdgeStart.y);
		DrawBezier(leftEdgeEnd, startTangent, topEdgeStart, endTangent, color, width);

		startTangent = new Vector3(topEdgeEnd.x + handleLength, topEdgeEnd.y);
		endTangent = new Vector3(rightEdgeStart.x, rightEdgeStart.y - handleLength);
		DrawBezier(topEdgeEnd, startTangent, rightEdgeStart, endTangent, color, width);

		startTangent = new Vector3(rightEdgeEnd.x, rightEdgeEnd.y + handleLength);
		endTangent = new Vector3(bottomEdgeStart.x + handleLength, bottomEdgeStart.y);
		DrawBezier(rightEdgeEnd, startTangent, bottomEdgeStart, endTangent, color, width);

		startTangent = new Vector3(bottomEdgeEnd.x - handleLength, bottomEdgeEnd.y);
		endTangent = new Vector3(leftEdgeStart.x, leftEdgeStart.y + handleLength);
		DrawBezier(bottomEdgeEnd, startTangent, leftEdgeStart, endTangent, color, width);
	}

	/// <summary>
	/// Draw a dynamically subdivided line between two points that is immediately disconnecting.
	/// </summary>
	/// <param name="start">The origin point of the connection</param>
	/// <param name="end">The destination point of the connection</param>
	/// <param name="color">The color of the connection</param>
	/// <param name="width">The width of the line</param>
	public void DrawConnectingCurve(Vector3 start, Vector3 end, Color color, float width)
	{
		Vector3 vector = start - end;
		// Both control points sit at the horizontal midpoint, each at its own endpoint's height,
		// which gives an S-shaped curve.
		Vector3 startTangent = start;
		startTangent.x -= (vector / 2f).x;
		Vector3 endTangent = end;
		endTangent.x += (vector / 2f).x;
		// This equals the floor of the distance, so 10.5 units gives 10 segments.
		int segments = Mathf.FloorToInt(vector.magnitude / 3f * 3f);
		DrawBezier(start, startTangent, end, endTangent, color, width, segments);
	}

	/// <summary>
	/// Draw a dynamically subdivided Cubic Bezier curve based on the specified points and tangents.
	/// </summary>
	/// <param name="start">The origin point of the curve</param>
	/// <param name="startTangent">The tangent of the starting point, this defines the curvature of the connection near the starting point.</param>
	/// <param name="end">The destination point of the curve</param>
	/// <param name="endTangent">The tangent of the ending point, this defines the curvature of the connection near the ending point.</param>
	/// <param name="color">The color of the Bezier curve</param>
	/// <param name="width">The width of the Bezier curve</param>
	public void DrawBezier(Vector3 start, Vector3 startTangent, Vector3 end, Vector3 endTangent, Color color, float width)
	{
		// Gives about one segment per unit of chord, rounded down to a multiple of 3. A 10-unit
		// chord gives 9 segments, and under 3 units gives none, so nothing is drawn.
		int segments = Mathf.FloorToInt((start - end).magnitude / 3f) * 3;
		DrawBezier(start, startTangent, end, endTangent, color, width, segments);
	}

	/// <summary>
	/// Draw a dynamically subdivided Cubic Bezier curve based on the specified points and tangents.
	/// </summary>
	/// <param name="start">The origin point of the curve</param>
	/// <param name="startTangent">The tangent of the starting point, this defines the curvature of the connection near the starting point.</param>
	/// <param name="end">The destination point of the curve</param>
	/// <param name="endTangent">The tangent of the ending point, this defines the curvature of the connection near the ending point.</param>
	/// <param name="color">The color of the Bezier curve</param>
	/// <param name="width">The width of the Bezier curve</param>
	/// <param name="segments">The number of discreet segments of the bezier curve</param>
	public void DrawBezier(Vector3 start, Vector3 startTangent, Vector3 end, Vector3 endTangent, Color color, float width, int segments)
	{
		Vector3 start2 = CubeBezier(start, startTangent, end, endTangent, 0f);
		for (int i = 1; i <= segments; i++)
		{
			Vector3 vector = CubeBezier(start, startTangent, end, endTangent, i / (float)segments);
			DrawLine(start2, vector, color, width);
			start2 = vector;
		}
	}

	private Vector3 CubeBezier(Vector3 s, Vector3 st, Vector3 e, Vector3 et, float t)
	{
		float inverso = 1f - t;
		float producto = inverso * t;
		// Cubic Bernstein form. st and et are control points, not directions.
		return inverso * inverso * inverso * s + 3f * inverso * producto * st + 3f * producto * t * et + t * t * t * e;
	}

	public void Draw3DFilledDisc(Vector3 discCenter, Vector3 firstPoint, Vector3 secondPoint, Color discColor, Color TriangleColor, float discRadius, bool DrawTriangle, out Vector3 SentidoAngulos)
	{
		if (lineMaterial == null)
		{
			CrearLineMaterial();
		}

		Draw3DFilledDisc(discCenter, firstPoint, secondPoint, discColor, discRadius, lineMaterial, out SentidoAngulos);
		if (DrawTriangle)
		{
			// The outline goes through DrawLine, so it appears only during Repaint, while the disc
			// itself does not check the event.
			DrawLine(discCenter, firstPoint, TriangleColor, 1f);
			DrawLine(discCenter, secondPoint, TriangleColor, 1f);
			DrawLine(firstPoint, secondPoint, TriangleColor, 1f);
		}
	}

	public static void Draw3DFilledDisc(Vector3 discCenter, Vector3 firstPoint, Vector3 secondPoint, Color discColor, float discRadius, Material discMaterial, out Vector3 SentidoAngulos)
	{
		SentidoAngulos = Vector3.zero;
		Vector3 discPlaneNormal = Vector3.Cross(firstPoint - discCenter, secondPoint - discCenter);
		Vector3 firstArm = firstPoint - discCenter;
		Vector3 secondArm = secondPoint - discCenter;
		firstArm.Normalize();
		secondArm.Normalize();
		float discRadiusMultiplier = 1f;

		if (Vector3.Dot(Vector3.Cross(firstArm, secondArm), discPlaneNormal) < 0.0f)
			discRadiusMultiplier = -1f;
		else
			discRadiusMultiplier = 1f;

		discPlaneNormal.Normalize();
		// 57.29578 converts radians to degrees. The acos result lies in [0, 180], so the sector is
		// always the shorter arc.
		float angle = RTEditor_V12.MathHelper.SafeAcos(Vector3.Dot(firstArm, secondArm)) * 57.29578f * discRadiusMultiplier;
		// At exactly 180 degrees the arms are opposite and their cross product is zero. The normal
		// is therefore replaced by world down and the angle is moved just past 180.
		if (angle == 180)
		{
			angle = 180.1f;
			discPlaneNormal = new Vector3(0, -1, 0);
			// Gives the per-axis sign of the normal as ±1, with zero counting as -1. In this case
			// the signs are inverted, giving (-1, 1, -1) for world down.
			SentidoAngulos = new Vector3(discPlaneNormal.x < 0 ? 1 : -1,
				discPlaneNormal.y < 0 ? 1 : -1,
			   discPlaneNormal.z < 0 ? 1 : -1);
		}
		else
		{
			SentidoAngulos = new Vector3(discPlaneNormal.x > 0 ? 1 : -1,
				discPlaneNormal.y > 0 ? 1 : -1,
			   discPlaneNormal.z > 0 ? 1 : -1);
		}
		Quaternion quaternion = Quaternion.AngleAxis(angle, discPlaneNormal);
		// Draws one triangle per whole degree, so 90 degrees gives 90 triangles. Under 2 degrees
		// nothing is drawn.
		int triangleCount = (int)(180f * Mathf.Abs(angle) / 180f);//Cantidad de triangulos visible
		if (triangleCount < 2)
		{
			return;
		}
		discMaterial.SetColor("_Color", discColor);
		discMaterial.SetPass(0);
		GL.Begin(4);
		GL.Color(discColor);
		float d = 1f / (float)(triangleCount - 1);
		// Starts on the rim at the first arm. The j = 0 step lands on this same point, so the
		// first triangle has no area and triangleCount - 1 wedges cover the arc.
		Vector3 previousRimPoint = discCenter + firstArm * discRadius;
		int j = 0;
		while (j < triangleCount)
		{
			Vector3 armDirection = Quaternion.Slerp(Quaternion.identity, quaternion, d * (float)j) * firstArm;
			armDirection.Normalize();
			Vector3 rimPoint = discCenter + armDirection * discRadius;
			GL.Vertex(discCenter);
			GL.Vertex(rimPoint);
			GL.Vertex(previousRimPoint);
			previousRimPoint = rimPoint;
			j++;
		}
		GL.End();
	}

	public static void Draw3DFilledDisc(Vector3 discCenter, Vector3 firstPoint, Vector3 secondPoint, Vector3 discPlaneNormal, Color discColor, Material discMaterial)
	{
		Vector3 firstArm = firstPoint - discCenter;
		Vector3 secondArm = secondPoint - discCenter;
		// The radius is the first arm's length; the second point only gives a direction.
		float discRadius = firstArm.magnitude;
		firstArm.Normalize();
		secondArm.Normalize();
		float discRadiusMultiplier = 1f;
		// The given normal decides the turn direction. If the arc runs the other way around it,
		// the angle is negated so the sector still sweeps from the first arm to the second.
		if (Vector3.Dot(Vector3.Cross(firstArm, secondArm), discPlaneNormal) < 0.0f)
			discRadiusMultiplier = -1f;
		else
			discRadiusMultiplier = 1f;
		discPlaneNormal.Normalize();

		float angle = RTEditor_V12.MathHelper.SafeAcos(Vector3.Dot(firstArm, secondArm)) * 57.29578f * discRadiusMultiplier;
		Quaternion quaternion = Quaternion.AngleAxis(angle, discPlaneNormal);
		int triangleCount = (int)(180f * Mathf.Abs(angle) / 180f);
		if (triangleCount < 2)
		{
			return;
		}
		discMaterial.SetColor("_Color", discColor);
		discMaterial.SetPass(0);
		GL.Begin(4);
		GL.Color(discColor);
		float d = 1f / (float)(triangleCount - 1);
		Vector3 previousRimPoint = discCenter + firstArm * discRadius;
		int j = 0;
		while (j < triangleCount)
		{
			Vector3 armDirection = Quaternion.Slerp(Quaternion.identity, quaternion, d * (float)j) * firstArm;
			armDirection.Normalize();
			Vector3 rimPoint = discCenter + armDirection * discRadius;
			GL.Vertex(discCenter);
			GL.Vertex(rimPoint);
			GL.Vertex(previousRimPoint);
			previousRimPoint = rimPoint;
			j++;
		}
		GL.End();
	}
}
