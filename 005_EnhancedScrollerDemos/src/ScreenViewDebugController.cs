/*
 * Tracks whether the pointer counts as being on the Screen UI object, using the Enter and Exit
 * flags. Unity mouse callbacks and the public pointer methods set these flags, and Update
 * overrides them from the mouse buttons and the scroll wheel. A button press sets Enter from a
 * graphic raycast on Basix_Canvas at the mouse position. Releasing a button off the screen, or
 * scrolling after an exit, clears Enter. The flag PulsadoBotonSobreScreen is true only during the
 * frame of a press that lands on the screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScreenViewDebugController : MonoBehaviour
{
    /// <summary>
    /// After an exit, Enter stays true until a scroll, a press or a release clears it. Exit is
    /// reset only by an enter or a hover.
    /// </summary>
    public bool Enter, Exit;
    public GameObject Screen;
    public Canvas Basix_Canvas;
    bool PulsadoBotonSobreScreen;
   

    RectTransform MonitorTexture0;

    public void PointerEnterScreen()
    {

        Enter = true;
        Exit = false;
    }
    public void PointerExitScreen()
    {
        Exit = true;
       
    }

    private void OnMouseExit()
    {
        PointerExitScreen();
    }

    private void OnMouseEnter()
    {
        PointerEnterScreen();
    }

    private void OnMouseOver()
    {
        Enter = true;
        Exit = false;
    }
    void Start()
    {
      
    }
    public void Init()
    {
       
    }

    private void OnDisable()
    {
     
    }

    /// <summary>
    /// The canvas must carry a GraphicRaycaster. A hit counts only when the raycast returns exactly
    /// UIObject; a child graphic lying over it does not count.
    /// </summary>
    bool IsPointerOverUIObject(Canvas canvas, Vector2 screenPosition, GameObject UIObject)
    {
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = screenPosition;

        GraphicRaycaster uiRaycaster = canvas.gameObject.GetComponent<GraphicRaycaster>();
        List<RaycastResult> results = new List<RaycastResult>();
        uiRaycaster.Raycast(eventDataCurrentPosition, results);

        for (int i = 0; i < results.Count; i++)
        {
            if (results[i].gameObject == UIObject)
            {
                return true;
            }
        }
        return false;
    }

   
    void Update()
    {
        // Scrolling the wheel after the pointer has left is what finally drops Enter.
        if (Exit)
        {
            if (Input.GetAxis("Mouse ScrollWheel") != 0f)
            {
                Enter = false;
            }
        }

        // Any of the three buttons counts. A press on the screen sets Enter, and a press anywhere
        // else clears it.
        if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2))
        {
            Vector2 posicionRaton = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

            if (IsPointerOverUIObject(Basix_Canvas, posicionRaton, Screen))
            {
                PulsadoBotonSobreScreen = true;
                Enter = true;
            }
            else
            {
                PulsadoBotonSobreScreen = false;
                Enter = false;
            }
        }
        else
        {
            PulsadoBotonSobreScreen = false;
        }

        // Releasing a button over the screen leaves Enter as it was; releasing elsewhere clears
        // it.
        if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1) || Input.GetMouseButtonUp(2))
        {
            Vector2 posicionRaton = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            if (!IsPointerOverUIObject(Basix_Canvas, posicionRaton, Screen))
            {
                Enter = false;
            }
        }
    }
}
