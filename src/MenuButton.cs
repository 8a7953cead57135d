using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Base of the menu buttons: pointer handlers call the overrides, and a click calls the
/// listeners of clickEvent with the pointer data.
/// </summary>
public class MenuButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler, IPointerClickHandler
{
    public UnityEvent<PointerEventData> clickEvent = new UnityEvent<PointerEventData>();

    public void OnPointerDown(PointerEventData eventData) { OnPointerDownOverride(); }
    public void OnPointerUp(PointerEventData eventData) { OnPointerUpOverride(); }
    public void OnPointerExit(PointerEventData eventData) { OnPointerExitOverride(); }
    public void OnPointerClick(PointerEventData eventData) { clickEvent.Invoke(eventData); }

    protected virtual void OnPointerDownOverride() { }
    protected virtual void OnPointerUpOverride() { }
    protected virtual void OnPointerExitOverride() { }
}
