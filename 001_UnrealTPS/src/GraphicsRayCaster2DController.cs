/*
 * Replaces normal UI raycasting in edit mode so that overlapping 2D assets can be picked in turn.
 * When the pointer has moved, per EsExatamenteIgual with tolerance 5, on a single click, it runs
 * the base raycast and keeps the distinct assets that were hit. Later clicks that are double
 * clicks, or come after TimeForDoubleClick, advance an index through that list. Outside edit mode
 * Raycast adds no results.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GraphicsRayCaster2DController:GraphicRaycaster
{
    public List<Rect2DAsset> Assets2D_Over=new List<Rect2DAsset>();
    private Vector3 MousePosition;
    /// <summary>
    /// -1 marks a freshly built list; OnPointerDownPTW turns it into 0.
    /// </summary>
    private int MouseClicks;
    public float TimeForDoubleClick=0.5f;
    
    private float timeclick=0;
    
    public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
    {
        if(Canvas2DController.EditMode)
        {
            if(!MousePosition.EsExatamenteIgual(Input.mousePosition,true,5) && eventData.clickCount==1 )
            {
                MousePosition=Input.mousePosition;
                MouseClicks=-1;
                base.Raycast(eventData,resultAppendList);

                Assets2D_Over.Clear();
                int Counter=resultAppendList.Count;
                for(int i=0; i<Counter; i++)
                {
                    Rect2DAsset Asset2D=SIX2D.Canvas2D.DameAsset(resultAppendList[i].gameObject);
                    if(Asset2D!=null && !Assets2D_Over.Contains(Asset2D))
                    {
                        Assets2D_Over.Add(Asset2D);    
                    }
                }
                timeclick=Time.realtimeSinceStartup;
            }
            else if(Assets2D_Over.Count!=0 && Input.GetMouseButtonDown(0))
            {
                if(eventData.clickCount>1 || Time.realtimeSinceStartup-timeclick>TimeForDoubleClick)
                {
                    timeclick=Time.realtimeSinceStartup;
                    MouseClicks++;
                    // Wraps around the hit list: with 3 assets, index 2 advances to 3 and becomes
                    // 0.
                    MouseClicks=MouseClicks%Assets2D_Over.Count;
                }
            }
        }
    }

    public void ResetPTW()
    {
        // Scaling the stored position normally makes it differ from the pointer, so the next
        // Raycast rebuilds the list.
        MousePosition=Input.mousePosition*10;
    }

    /// <summary>
    /// Offers the press to each asset from the current index onward until one accepts it by
    /// returning true; if the end is reached without a taker, Caller is deselected. It does not
    /// wrap back to the start.
    /// </summary>
    internal void OnPointerDownPTW(PointerEventData eventData,Rect2DAsset Caller)
    {
        if(Canvas2DController.EditMode)
        {
            timeclick=Time.realtimeSinceStartup;
            MouseClicks=(MouseClicks==-1)?0:MouseClicks;

            
            bool Seguir=Assets2D_Over.Count==0;
            while(!Seguir)   
            {
                Seguir=Assets2D_Over[MouseClicks].OnPointerDownPTW(eventData);
                if(!Seguir)
                {
                    MouseClicks++;
                    if(MouseClicks>=Assets2D_Over.Count)
                    {
                        Caller.Desseleccionar();
                        Seguir=true;
                    }
                }
            }
        }
        else
        {
            Caller.OnPointerDownPTW(eventData);
        }
    }
}
