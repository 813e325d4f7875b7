/*
 * Forwards each generated item's drags and presses to its owning SnapBar, so touching an item
 * scrolls the bar. Forwarding happens only once SetSnapRect has supplied the bar and the item has
 * a Button. A release close to the press is treated as a tap and selects the stage through the
 * item's BtnMap.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SnapChild : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
    private SnapBar snapObj;
    private Vector3 touchPoint;
    private Vector3 exitPoint;

    Button mThisButton;
    Button ThisButton
    {
        get
        {
            if (gameObject.GetComponent<Button>())
            {
                mThisButton = gameObject.GetComponent<Button>();

            }
            return mThisButton;
        }
    }

    public void SetSnapRect(SnapBar snapComponent)
    {
        snapObj = snapComponent;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (ThisButton == null || snapObj == null)
        {
            return;
        }

        snapObj.OnDrag(eventData);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        touchPoint = eventData.position;

        if (ThisButton == null || snapObj == null)
        {
            return;
        }

        snapObj.OnPointerDown(eventData);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        exitPoint = eventData.position;
        // A release 10 or more units from the press ends a drag. A closer release counts as a tap,
        // which needs a BtnMap on the same object but neither a Button nor an owning bar.
        if (Vector3.Distance(exitPoint, touchPoint) >= 10f)
        {
            if (ThisButton == null || snapObj == null)
            {
                return;
            }
            snapObj.OnPointerUp(eventData);
        }
        else
        {
            gameObject.GetComponent<BtnMap>().SelectStage();
        }
        
    }
}
