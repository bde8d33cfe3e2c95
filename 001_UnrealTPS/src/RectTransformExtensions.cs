/*
 * Extension methods that read and rewrite a RectTransform's anchors, pivot, offsets and size while
 * keeping the element where it appears on screen. Anchor layouts are named by AnchorType values:
 * GetAnchorsMIMENIXMaxyMin turns the current anchors into a value, and SetAnchor turns a value
 * back into anchors. SetAnchor and SetPivot both first move the rect to a bottom-left point anchor
 * through ResetAnchor, because there sizeDelta equals the rect size and the arithmetic stays
 * simple. After that they apply the target layout. ToXML and FromXML write and read the same five
 * layout values by node name.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
//http://stackoverflow.com/questions/32807061/is-anchormax-also-calculating-anchormin-in-unity-4-6c
public static class RectTransformExtensions
{
    /// <summary>
    /// Gives the pivot's offset from the rect's lower-left corner in local units, for example pivot
    /// (0.5, 0.5) on a 200x100 rect gives (100, 50).
    /// </summary>
    public static Vector2 Pivot2Position(this RectTransform rect)
	{
		return new Vector2(rect.pivot.x * rect.rect.width, rect.pivot.y * rect.rect.height);
	}
	/// <summary>
	/// Inverse of Pivot2Position: (100, 50) on a 200x100 rect gives (0.5, 0.5). A zero width or
	/// height makes the float division yield infinity or NaN.
	/// </summary>
	public static Vector2 Position2Pivot(this RectTransform rect, Vector2 PositionPivot)
	{
        return new Vector2(PositionPivot.x / rect.rect.width , PositionPivot.y / rect.rect.height);

    }
	/// <summary>
	/// Set the anchors of this recttransform to given values while preserving this 
	/// rect's screen position and size.
	/// The difference with this code and the builtin RectTransform.GetAnchors is 
	/// that this method preserves the size and position of the recttransform, and 
	/// the builtin method also changes the size and position.
	/// </summary>
	static void SetAnchors(this RectTransform rectTransform, Vector2 anchorMin, Vector2 anchorMax, bool AplicarDeltaPosition = true)
	{
		// Get the original position and size
		Vector3 position = rectTransform.position;
		// The world position and the rect size are captured before the anchors change, since
		// assigning anchors moves and resizes the rect while anchoredPosition and sizeDelta are
		// kept.
		Vector2 size = rectTransform.rect.size;

		// Set the anchors without caring about the recttransform's position
		rectTransform.anchorMin = anchorMin;
		// Every caller in this class passes equal min and max here (a point anchor), which is what
		// makes the sizeDelta restore below equal to the old size.
		rectTransform.anchorMax = anchorMax;

		// Calculate how much was changed
		Vector3 delta = rectTransform.position - position;

		// Counter that
		if (AplicarDeltaPosition)
        {
			// Subtracting the world-space shift puts the pivot back on its previous screen
			// location.
			rectTransform.position -= delta;
            // With a point anchor the rect size equals sizeDelta, so writing the saved size back
            // restores the original dimensions.
            rectTransform.sizeDelta = size;
        }
			
		//Set screen-space position and size to values before anchor were adjusted
	}
    /// <summary>
    /// Arguments are insets from the anchor box edges, positive meaning inward, so right and top
    /// are negated. Example: left 10, right 20 gives offsetMin.x 10 and offsetMax.x -20.
    /// </summary>
    public static void SetRect(this RectTransform trs, float left, float top, float right, float bottom)
    {
        trs.offsetMin = new Vector2(left, bottom);
        trs.offsetMax = new Vector2(-right, -top);
    }
    /// <summary>
    /// Returns the same RectTransform so calls can be chained, as in rt.Left(5).Top(5).
    /// </summary>
    public static RectTransform Left(this RectTransform rt, float x)
    {
        rt.offsetMin = new Vector2(x, rt.offsetMin.y);
        return rt;
    }
    /// <summary>
    /// Negated like SetRect: Right(20) stores offsetMax.x = -20, pulling the right edge 20 units
    /// inward.
    /// </summary>
    public static RectTransform Right(this RectTransform rt, float x)
    {
        rt.offsetMax = new Vector2(-x, rt.offsetMax.y);
        return rt;
    }
    public static RectTransform Bottom(this RectTransform rt, float y)
    {
        rt.offsetMin = new Vector2(rt.offsetMin.x,y);
        return rt;
    }
    public static RectTransform Top(this RectTransform rt, float y)
    {
        rt.offsetMax = new Vector2(rt.offsetMax.x, -y);
        return rt;
    }
    //Anchors

    public static void ResetAnchor(this RectTransform rect)
	{
        // Bottom-left point anchor (Anchor_8) is the common starting state that SetAnchor's
        // stretch cases and SetPivot rely on.
        SetAnchor(rect, AnchorType.Anchor_8);//poner todos en 8 para evitar descolocacion por error en setanchor
	}
    /// <summary>
    /// Point presets (0-2, 4-6, 8-10) go through SetAnchors. Stretch presets (3, 7, 11-15) are
    /// handled inline, and only when the anchors differ from the target. A value with no case, such
    /// as none, leaves the rect untouched.
    /// </summary>
    public static void SetAnchor(this RectTransform rect, AnchorType Type)
	{
		Vector2 anchorMin;
		Vector2 anchorMax;

		RectTransform parent;

		// Layout of the presets matches GetAnchorsMIMENIXMaxyMin: rows top, middle, bottom for
		// points; 3, 7 and 11 stretch horizontally; 12-14 stretch vertically; 15 stretches both
		// ways.
		switch (Type)
		{
			case AnchorType.Anchor_0:
				rect.SetAnchors(new Vector2(0f, 1), new Vector2(0f, 1),true);
				break;
			case AnchorType.Anchor_1:
				rect.SetAnchors(new Vector2(0.5f, 1), new Vector2(0.5f, 1), true);
				break;
			case AnchorType.Anchor_2:
				rect.SetAnchors(new Vector2(1, 1), new Vector2(1, 1), true);
				break;
			case AnchorType.Anchor_3:
				anchorMin = new Vector2(0, 1);
				anchorMax = new Vector2(1, 1);

				// Already having these anchors skips the whole adjustment, so repeated calls do
				// not keep shrinking sizeDelta.
				if ((rect.anchorMin != anchorMin) || (rect.anchorMax != anchorMax))
				{

					// After the reset the anchors are a single point, so sizeDelta read next is
					// exactly the current width and height.
					ResetAnchor(rect);

					Vector2 sizeDelta = rect.sizeDelta;
					Vector2 pos = rect.anchoredPosition;
					Vector3 positionActual = rect.localPosition;

					// Requires the rect to have a parent carrying a RectTransform; its width is
					// used to convert the size.
					parent = rect.transform.parent.GetComponent<RectTransform>();

					// Changing anchors keeps sizeDelta and anchoredPosition, so the rect visibly
					// moves and resizes until the values below are corrected.
					rect.anchorMax = anchorMax;
					rect.anchorMin = anchorMin;

					float posX = pos.x - rect.pivot.x * sizeDelta.x;
					float posY = pos.y - parent.rect.height;

					rect.anchoredPosition = new Vector2(posX, posY);
					// The saved localPosition is reapplied last, so the pivot ends at the same
					// place inside the parent as before.
					rect.localPosition = new Vector3(positionActual.x, positionActual.y, positionActual.z);


					// With horizontal stretch, width = parent width + sizeDelta.x. A 200-wide rect
					// in an 800-wide parent needs sizeDelta.x = 200 - 800 = -600.
					float sizeX = rect.sizeDelta.x - parent.rect.width;
					float sizeY = rect.sizeDelta.y;
					rect.sizeDelta = new Vector2(sizeX, sizeY);
				}

				break;
			case AnchorType.Anchor_4:
				anchorMin = new Vector2(0, 0.5f);
				anchorMax = new Vector2(0, 0.5f);
				rect.SetAnchors(anchorMin, anchorMax, true);
				break;
			case AnchorType.Anchor_5:
				anchorMin = new Vector2(0.5f, 0.5f);
				anchorMax = new Vector2(0.5f, 0.5f);
				rect.SetAnchors(anchorMin, anchorMax, true);
				break;
			case AnchorType.Anchor_6:
				anchorMin = new Vector2(1, 0.5f);
				anchorMax = new Vector2(1, 0.5f);
				rect.SetAnchors(anchorMin, anchorMax, true);
				break;
			case AnchorType.Anchor_7:
				anchorMin = new Vector2(0, 0.5f);
				anchorMax = new Vector2(1, 0.5f);

				// Same steps as the top-stretch case, only the vertical anchor is the parent's
				// middle.
				if ((rect.anchorMin != anchorMin) || (rect.anchorMax != anchorMax))
				{

                    ResetAnchor(rect);

                    Vector2 sizeDelta = rect.sizeDelta;
                    Vector2 pos = rect.anchoredPosition;
                    Vector3 positionActual = rect.localPosition;

                    parent = rect.transform.parent.GetComponent<RectTransform>();

                    rect.anchorMax = anchorMax;
                    rect.anchorMin = anchorMin;

                    float posX = pos.x - rect.pivot.x * sizeDelta.x;
                    float posY = pos.y - parent.rect.height;

                    rect.anchoredPosition = new Vector2(posX, posY);
                    rect.localPosition = new Vector3(positionActual.x, positionActual.y, positionActual.z);


                    float sizeX = rect.sizeDelta.x - parent.rect.width;
                    float sizeY = rect.sizeDelta.y;
                    rect.sizeDelta = new Vector2(sizeX, sizeY);
                }

				break;
			case AnchorType.Anchor_8:
				anchorMin = new Vector2(0, 0);
				anchorMax = new Vector2(0, 0);
				rect.SetAnchors(anchorMin, anchorMax, true);
				break;
			case AnchorType.Anchor_9:
				anchorMin = new Vector2(0.5f, 0);
				anchorMax = new Vector2(0.5f, 0);
				rect.SetAnchors( anchorMin, anchorMax, true);
				break;
			case AnchorType.Anchor_10:
				anchorMin = new Vector2(1, 0);
				anchorMax = new Vector2(1, 0);
				rect.SetAnchors( anchorMin, anchorMax, true);
				break;
			case AnchorType.Anchor_11:
				anchorMin = new Vector2(0, 0);
				anchorMax = new Vector2(1, 0);
				// Same steps as the top-stretch case, with both anchors on the parent's bottom
				// edge.
				if ((rect.anchorMin != anchorMin) || (rect.anchorMax != anchorMax))
				{


                    ResetAnchor(rect);
                    Vector2 sizeDelta = rect.sizeDelta;
                    Vector2 pos = rect.anchoredPosition;
                    Vector3 positionActual = rect.localPosition;

                    parent = rect.transform.parent.GetComponent<RectTransform>();

                    rect.anchorMax = anchorMax;
                    rect.anchorMin = anchorMin;

                    float posX = pos.x - rect.pivot.x * sizeDelta.x;
                    float posY = pos.y - parent.rect.height;

                    rect.anchoredPosition = new Vector2(posX, posY);
                    rect.localPosition = new Vector3(positionActual.x, positionActual.y, positionActual.z);


                    float sizeX = rect.sizeDelta.x - parent.rect.width;
                    float sizeY = rect.sizeDelta.y;
                    rect.sizeDelta = new Vector2(sizeX, sizeY);
                }

				break;
			case AnchorType.Anchor_12:
				anchorMin = new Vector2(0, 0);
				anchorMax = new Vector2(0, 1);
				if ((rect.anchorMin != anchorMin) || (rect.anchorMax != anchorMax))
				{

                    ResetAnchor(rect);

                    Vector2 sizeDelta = rect.sizeDelta;
                    Vector2 pos = rect.anchoredPosition;
                    Vector3 positionActual = rect.localPosition;

                    parent = rect.transform.parent.GetComponent<RectTransform>();

                    rect.anchorMax = anchorMax;
                    rect.anchorMin = anchorMin;

                    float posX = pos.x - rect.pivot.x * sizeDelta.x;
                    float posY = pos.y - parent.rect.height;

                    rect.anchoredPosition = new Vector2(posX, posY);
                    rect.localPosition = new Vector3(positionActual.x, positionActual.y, positionActual.z);

                   

                    float sizeX = rect.sizeDelta.x;
                    // Vertical stretch converts height instead: height = parent height +
                    // sizeDelta.y, so a 100-high rect in a 600-high parent gets -500.
                    float sizeY = rect.sizeDelta.y - parent.rect.height;
                    rect.sizeDelta = new Vector2(sizeX, sizeY);
                }

				break;
			case AnchorType.Anchor_13:
				anchorMin = new Vector2(0.5f, 0);
				anchorMax = new Vector2(0.5f, 1);
				if ((rect.anchorMin != anchorMin) || (rect.anchorMax != anchorMax))
				{
                    ResetAnchor(rect);


                    Vector2 sizeDelta = rect.sizeDelta;
                    Vector2 pos = rect.anchoredPosition;
                    Vector3 positionActual = rect.localPosition;

                    parent = rect.transform.parent.GetComponent<RectTransform>();

                    rect.anchorMax = anchorMax;
                    rect.anchorMin = anchorMin;

                    float posX = pos.x - rect.pivot.x * sizeDelta.x;
                    float posY = pos.y - parent.rect.height;

                    rect.anchoredPosition = new Vector2(posX, posY);
                    rect.localPosition = new Vector3(positionActual.x, positionActual.y, positionActual.z);

                    float sizeX = rect.sizeDelta.x;
                    float sizeY = rect.sizeDelta.y - parent.rect.height;
                    rect.sizeDelta = new Vector2(sizeX, sizeY);
                }
				break;
			case AnchorType.Anchor_14:
				anchorMin = new Vector2(1, 0);
				anchorMax = new Vector2(1, 1);
				if ((rect.anchorMin != anchorMin) || (rect.anchorMax != anchorMax))
				{

                    ResetAnchor(rect);
                    Vector2 sizeDelta = rect.sizeDelta;
                    Vector2 pos = rect.anchoredPosition;
                    Vector3 positionActual = rect.localPosition;

                    parent = rect.transform.parent.GetComponent<RectTransform>();

                    rect.anchorMax = anchorMax;
                    rect.anchorMin = anchorMin;

                    float posX = pos.x - rect.pivot.x * sizeDelta.x;
                    float posY = pos.y - parent.rect.height;

                    rect.anchoredPosition = new Vector2(posX, posY);
                    rect.localPosition = new Vector3(positionActual.x, positionActual.y, positionActual.z);



                    float sizeX = rect.sizeDelta.x;
                    float sizeY = rect.sizeDelta.y - parent.rect.height;
                    rect.sizeDelta = new Vector2(sizeX, sizeY);
                }
				break;
			case AnchorType.Anchor_15:
				anchorMin = new Vector2(0, 0);
				anchorMax = new Vector2(1, 1);
				if ((rect.anchorMin != anchorMin) || (rect.anchorMax != anchorMax))
				{

                    ResetAnchor(rect);

                    Vector2 pos = rect.anchoredPosition;
                    Vector3 positionActual = rect.localPosition;

                    parent = rect.transform.parent.GetComponent<RectTransform>();

                    rect.anchorMax = anchorMax;
                    rect.anchorMin = anchorMin;

                    // Full stretch has no pivot term in posX, and no sizeDelta is saved before the
                    // anchor change.
                    float posX = pos.x - parent.rect.width;
                    float posY = pos.y - parent.rect.height;

                    rect.anchoredPosition = new Vector2(posX, posY);
                    rect.localPosition = new Vector3(positionActual.x, positionActual.y, positionActual.z);


                    // Both axes now follow the parent, so each sizeDelta component becomes rect
                    // size minus parent size.
                    float sizeX = rect.sizeDelta.x - parent.rect.width;
                    float sizeY = rect.sizeDelta.y - parent.rect.height;
                    rect.sizeDelta = new Vector2(sizeX, sizeY);
                }

				break;
		}
	}
  
   
    /// <summary>
    /// Changes the pivot while keeping the rect visually in place, then restores the anchor preset
    /// the rect had before.
    /// </summary>
    public static void SetPivot(this RectTransform rect, Vector2 Pivot)
    {
        if (rect.pivot != Pivot)
        {
            // Anchors that match no preset give none. SetAnchor(none) does nothing, so such a rect
            // stays on the bottom-left point anchor.
            AnchorType Anchor = rect.GetAnchorsMIMENIXMaxyMin();
            rect.ResetAnchor();
            // Old minus new pivot, measured in fractions of the rect size.
            Vector2 deltaPivot = rect.pivot - Pivot;

            rect.pivot = Pivot;

            // Valid as a size because ResetAnchor made sizeDelta the real width and height.
            // Example: 200x100, pivot (0.5,0.5) to (0,0) gives (100, 50).
            float sizeDeltaLocalX = rect.sizeDelta.x * deltaPivot.x;
            float sizeDeltaLocalY = rect.sizeDelta.y * deltaPivot.y;

            // Only the world z rotation is used: the offset is turned by a 2D rotation so a tilted
            // rect shifts along its own axes.
            float angle = rect.eulerAngles.z * Mathf.Deg2Rad;

          float  newOffsetX = (float)(Math.Cos(angle) * sizeDeltaLocalX - Math.Sin(angle) * sizeDeltaLocalY);
          float  newOffsetY = (float)(Math.Sin(angle) * sizeDeltaLocalX + Math.Cos(angle) * sizeDeltaLocalY);

            Vector2 pivotOffset = new Vector2(newOffsetX, newOffsetY);

            // Unity keeps anchoredPosition when the pivot changes, which would drag the rect.
            // Subtracting the offset puts the new pivot at the rect's matching corner instead.
            rect.anchoredPosition -= pivotOffset;
            // Anchors are restored last so the layout preset survives the pivot change.
            rect.SetAnchor(Anchor);
        }
    }
    /// <summary>
    /// Same compensation without resetting anchors or handling rotation; sizeDelta is used as the
    /// size whatever the anchors are.
    /// </summary>
    public static void SetPivot_old(this RectTransform rect, Vector2 Pivot)
    {
        if (rect.pivot != Pivot)
        {
            Vector2 size = rect.pivot;
            rect.pivot = Pivot;
            float sizeX = rect.sizeDelta.x * (size.x - Pivot.x);
            float sizeY = rect.sizeDelta.y * (size.y - Pivot.y);
            Vector2 Posicion = new Vector2(sizeX, sizeY);
            rect.anchoredPosition -= Posicion;

           
        }
    }
    public static void SetAnchorsPTW(this RectTransform rect,Vector2 Anchors)//no sirve
    {
    }
    /// <summary>
    /// Returns only anchorMax; anchorMin is not consulted.
    /// </summary>
    public static Vector2 GetAnchorsMIMENIX(this RectTransform rect)
    {
        return rect.anchorMax;
    }
    /// <summary>
    /// Maps the exact anchor pair to the preset SetAnchor understands, or none if the pair is not
    /// one of the sixteen presets.
    /// </summary>
    public static AnchorType GetAnchorsMIMENIXMaxyMin(this RectTransform rect)
    {
        Vector4 VectorComparar;
        // Packed as (minX, minY, maxX, maxY) so each preset is a single comparison; Unity's
        // Vector4 equality tolerates tiny float differences.
        VectorComparar = new Vector4(rect.anchorMin.x, rect.anchorMin.y, rect.anchorMax.x, rect.anchorMax.y);

        if (VectorComparar == new Vector4(0f, 1f, 0f, 1f))
            return AnchorType.Anchor_0;
        if (VectorComparar == new Vector4(0.5f, 1f, 0.5f, 1f))
            return AnchorType.Anchor_1;
        if (VectorComparar == new Vector4(1f, 1f, 1f, 1f))
            return AnchorType.Anchor_2;
        if (VectorComparar == new Vector4(0f, 1f, 1f, 1f))
            return AnchorType.Anchor_3;
        if (VectorComparar == new Vector4(0f, .5f, 0f, .5f))
            return AnchorType.Anchor_4;
        if (VectorComparar == new Vector4(.5f, .5f, .5f, .5f))
            return AnchorType.Anchor_5;
        if (VectorComparar == new Vector4(1f, .5f, 1f, .5f))
            return AnchorType.Anchor_6;
        if (VectorComparar == new Vector4(0f, .5f, 1f, .5f))
            return AnchorType.Anchor_7;
        if (VectorComparar == new Vector4(0f, 0f, 0f, 0f))
            return AnchorType.Anchor_8;
        if (VectorComparar == new Vector4(.5f, 0f, .5f, 0f))
            return AnchorType.Anchor_9;
        if (VectorComparar == new Vector4(1f, 0f, 1f, 0f))
            return AnchorType.Anchor_10;
        if (VectorComparar == new Vector4(0f, 0f, 1f, 0f))
            return AnchorType.Anchor_11;
        if (VectorComparar == new Vector4(0f, 0f, 0f, 1f))
            return AnchorType.Anchor_12;
        if (VectorComparar == new Vector4(.5f, 0f, .5f, 1f))
            return AnchorType.Anchor_13;
        if (VectorComparar == new Vector4(1f, 0f, 1f, 1f))
            return AnchorType.Anchor_14;
        if (VectorComparar == new Vector4(0f, 0f, 1f, 1f))
            return AnchorType.Anchor_15;
        return AnchorType.none;
    }

    /// <summary>
    /// Anchors and sizeDelta are copied first, then the world position and pivot, so the copy sits
    /// at Source's world location even under a different parent.
    /// </summary>
    public static void CopyFrom(this RectTransform Rect, RectTransform Source)
    {
          Rect.anchorMin = Source.anchorMin;
          Rect.anchorMax = Source.anchorMax;
          Rect.sizeDelta =   Source.sizeDelta;
           Rect.position = Source.position;
           Rect.pivot = Source.pivot;
   }

    //adding XML serialization to your RectTransform
    public static StringBuilder ToXML(this RectTransform Rect)
    {
        // Node names written here are the same names FromXML looks up, so renaming one side breaks
        // the round trip.
        PTW_XML NodoXML = new PTW_XML();
        NodoXML.CrearNodo("anchoredPosition3D", Rect.anchoredPosition3D);
        NodoXML.CrearNodo("sizeDelta", Rect.sizeDelta);
        NodoXML.CrearNodo("anchorMin", Rect.anchorMin);
        NodoXML.CrearNodo("anchorMax", Rect.anchorMax);
        NodoXML.CrearNodo("pivot", Rect.pivot);
        return NodoXML.CrearNodoFinal("RectTransform");
    }
    public static RectTransform FromXML(this RectTransform Rect, StringBuilder XMLNodo)
    {
        // Any exception during parsing or assignment is logged and the RectTransform is returned.
        try
        {

            PTW_XML NodoXML = new PTW_XML();
            NodoXML.XML = XMLNodo;

            var anchoredPosition3D = NodoXML.XMLtoVector(NodoXML.Nodo("anchoredPosition3D"));
            var sizeDelta = NodoXML.XMLtoVector2(NodoXML.Nodo("sizeDelta"));
            var anchorMin = NodoXML.XMLtoVector2(NodoXML.Nodo("anchorMin"));
            var anchorMax = NodoXML.XMLtoVector2(NodoXML.Nodo("anchorMax"));
            var pivot = NodoXML.XMLtoVector2(NodoXML.Nodo("pivot"));
            // RectTransform is a class, so this is the same object as Rect; all values are parsed
            // before any assignment.
            RectTransform TemporalRect = Rect;
            TemporalRect.anchoredPosition3D = anchoredPosition3D;
            TemporalRect.sizeDelta = sizeDelta;
            TemporalRect.anchorMin = anchorMin;
            TemporalRect.anchorMax = anchorMax;
            TemporalRect.pivot = pivot;
            return TemporalRect;
        }
        catch (Exception)
        {
            DebugPTW.LogError("Error en RecTransform.FromXML");
            return Rect;
        }
    }


    /// <summary>
    /// Treats the vector as the final rect size: SetSizeWithCurrentAnchors works out whatever
    /// sizeDelta the current anchors need.
    /// </summary>
    public static void SetSizeDeltaIgnorandoAnchors(this RectTransform rect,Vector2 SizeDelta)
    {
      rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, SizeDelta.x);
      rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, SizeDelta.y);
    }
    //FitToMaxSize
    public static void AjustarSizeProporcionalmente(this RectTransform Rect, Vector2 SizeActual, Vector2 MaxSize)
    {
        //SERVIRIA PARA CANVAS QUE LA PAGINA YA ESTA AJUSTADA PARA LLEGAR A UN MAXIMO EJ PDF
        var IW = SizeActual.x;
        var IH = SizeActual.y;

        var relatio = 0f;
        var relatw = 0f;
        var relath = 0f;


        // The scale factor is the smaller of the two axis ratios, so the result fits inside
        // MaxSize with the aspect kept. Example: (400,200) into (300,300) gives 0.75 and 1.5, so
        // 0.75 is used.
        relatw = MaxSize.x / IW;
        relath = MaxSize.y / IH;
        if (relath < relatw)
            relatio = relath;
        else
            relatio = relatw; 

        // (400,200) times 0.75 gives 300x150. A smaller source is enlarged too: (100,50) into
        // (300,300) gives 300x150. Results are truncated to whole units.
        int Ancho = (int)((float)IW * relatio) ;
        int Alto =(int)((float)IH * relatio) ;

        
        // The size is written as sizeDelta, which equals the rect size only with point anchors.
        Rect.sizeDelta = new Vector2(Ancho, Alto);
    }
    public static void AjustarSizeProporcionalmente_old(this RectTransform Rect, Vector2 SizeActual, Vector2 MaxSize)
    {
        //SERVIRIA PARA CANVAS QUE LA PAGINA YA ESTA AJUSTADA PARA LLEGAR A UN MAXIMO EJ PDF
        Vector2 SizePedido = SizeActual;
        float Ratio = 0;
        // The ratio comes from the longer side alone, so the other side is not compared with
        // MaxSize: (400,200) into (300,100) gives ratio 0.75 and 300x150.
        if(SizePedido.x  >= SizePedido.y)
        {
            Ratio = MaxSize.x / SizePedido.x;
        }
        else
        {
            Ratio = MaxSize.y / SizePedido.y;
        }
        // Unlike the current version, the scaled values are kept as floats without truncation.
        Rect.sizeDelta = new Vector2(SizeActual.x * Ratio, SizeActual.y * Ratio);
    }
}
