/*
 * Logs a message when the pointer enters or leaves this UI element, using the EventSystem pointer
 * callbacks.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonHoverDebug : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public void OnPointerEnter(PointerEventData eventData)
    {
        Debug.Log("На кнопку навелись!");
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Debug.Log("Курсор ушел с кнопки.");
    }
}
