/*
 * One collectible cell in the book menu grid. It keeps its owning section and its item index, both
 * set by Init, and selects that item in the section when a pointer presses it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class BookMenuSectionCollectibleObject : MonoBehaviour, IPointerDownHandler
{
    public Image icon;
    public Image emptyIcon;

    public int index;
    public BookMenuSectionCollectible sectionCollectible;

    public void Init(BookMenuSectionCollectible sectionCollectible, int index)
    {
        this.sectionCollectible = sectionCollectible;
        this.index = index;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        sectionCollectible.SelectItem(index);
    }
}
