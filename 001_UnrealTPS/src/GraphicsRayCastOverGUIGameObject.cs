/*
 * Extends Unity's UI raycaster so that each raycast records whether the hit list contains one
 * chosen GameObject and how many hits there were. While that object is already flagged as under
 * the pointer and any mouse button is held, both the flag and the count stay frozen.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;

public class GraphicsRayCastOverGUIGameObject : GraphicRaycaster
{
    int InstanceID = -1;
    public int RayCastCount;
    public GameObject GameobjectOver;
    public bool OverLayerMask;
    protected override void Awake()
    {
        base.Awake();
    }

    public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
    {
        base.Raycast(eventData, resultAppendList);
        if (OverLayerMask)
        {
            if (Input.GetMouseButton(0) || Input.GetMouseButton(1) || Input.GetMouseButton(2))
            {
                return;
            }
        }
        // The instance ID is cached on the first pass, so GameobjectOver must be assigned by then.
        if (InstanceID == -1)
        {
            InstanceID = GameobjectOver.GetInstanceID();
        }
        OverLayerMask = false;
        for (int i = 0; i < resultAppendList.Count; i++)
        {
            if (resultAppendList[i].gameObject.GetInstanceID() == InstanceID)
            {
                OverLayerMask = true;
                break;
            }
        }
        RayCastCount = resultAppendList.Count;

    }
}
