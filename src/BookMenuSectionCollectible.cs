/*
 * Collectibles section of the book menu. On first open it builds one page for every 999 items,
 * which is normally one page, and one grid cell for each CollectibleManager item, in index order.
 * Each open marks cells as collected or empty from the session's collected names, then selects
 * item 0. Arrow keys move a five-column cursor, and each cell's index is page*999 + y*5 + x. A
 * move that would land past the last item is clamped or refused.
 */
using Fungus;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BookMenuSectionCollectible : BookMenuSection
{
    public GameObject itemObjectPrefab;
    public TextMeshProUGUI nameText;
    public TextMeshProUGUI descText;
    public TextMeshProUGUI pageText;
    public Image image;
    public Animator cursor;
    public int currentX, currentY, currentPage;

    /// <summary>
    /// Grid width, used both in the index math and for wrapping the cursor. The 999 values cap the
    /// number of rows and the number of items per page.
    /// </summary>
    private const int column = 5;
    private const int row = 999;
    private const int maxItemPerPage = 999;
    public RectTransform itemObjectPage;
    public List<RectTransform> itemObjectPages;
    public List<BookMenuSectionCollectibleObject> itemObjects;

    public Scrollbar scrollbar;
    float scrollbarValuePerPage;

    protected override void InitOverride()
    {
        itemObjectPages = new List<RectTransform>();
        itemObjects = new List<BookMenuSectionCollectibleObject>();
        BookMenuSectionCollectibleObject itemObject;

        // Ceiling of items divided by 999: 1000 items gives 2 pages. With 0 items no copies are
        // made, and the existing page is still kept as page 0.
        int numPage = Mathf.CeilToInt((CollectibleManager.items.Length / (float)maxItemPerPage));

        itemObjectPages.Add(itemObjectPage);
        for (int i = 1; i < numPage; i++)
        {
            // Each extra page is a copy of the previous page under the same parent and starts
            // hidden.
            itemObjectPage = Instantiate(itemObjectPage.gameObject, itemObjectPage.parent).GetComponent<RectTransform>();
            itemObjectPages.Add(itemObjectPage);
            itemObjectPage.gameObject.SetActive(false);
        }

        // Points the field back at the first page.
        itemObjectPage = itemObjectPages[0];

        // Instantiate Collectible Items
        for (int i = 0; i < CollectibleManager.items.Length; i++)
        {
            // Item i goes on page floor(i/999), and its cell keeps i so that a pointer press can
            // select it.
            itemObject = Instantiate(itemObjectPrefab, itemObjectPages[Mathf.FloorToInt(i / (float)maxItemPerPage)]).GetComponent<BookMenuSectionCollectibleObject>();
            itemObjects.Add(itemObject);
            itemObject.icon.sprite = CollectibleManager.items[i].icon;
            itemObject.Init(this, i);
        }
        // Integer division happens before Ceil: 45 items gives 1 / 1 = 1; fewer than 30 divide by 1.
        scrollbarValuePerPage = 1 / Mathf.Max(1, Mathf.Ceil((CollectibleManager.items.Length / 30)));
        // Moves the cursor to the end of its parent's children, so it is drawn over earlier
        // siblings.
        cursor.transform.SetAsLastSibling();
    }

    protected override void OpenOverride()
    {
        bookMenu.SetSectionTitle("Collectibles", sectionIcon);

        BookMenuSectionCollectibleObject itemCollectible;
        CollectibleItem item;
        bool isCollected;
        for (int i = 0; i < itemObjects.Count; i++)
        {
            itemCollectible = itemObjects[i];
            item = CollectibleManager.items[i];
            // Collected state is matched by item name.
            isCollected = AsftuStatic.CurrentSessionData.collectedCollectibleList.Contains(item.name);

            itemCollectible.icon.gameObject.SetActive(isCollected);
            itemCollectible.emptyIcon.gameObject.SetActive(!isCollected);
        }

        currentX = 0;
        currentY = 0;

        // Also hides any later page that an earlier visit left active.
        ChangePage(0);
        SelectItem(0);

        bookMenu.ShowBottomButtonLegend(ButtonLegendManager.KeyCode.Cancel, "BACK");
        bookMenu.ShowBottomButtonLegend(ButtonLegendManager.KeyCode.Arrow, "MOVE");
    }


    /// <summary>
    /// Hides the current page only when the target differs. The target is always activated and its
    /// layout rebuilt at once, so SelectItem reads valid cell positions. The page text is 1-based,
    /// for example "1/1".
    /// </summary>
    private void ChangePage(int target)
    {
        if (currentPage != target)
        {
            itemObjectPages[currentPage].gameObject.SetActive(false);
            currentPage = target;
        }
        itemObjectPages[target].gameObject.SetActive(true);

        LayoutRebuilder.ForceRebuildLayoutImmediate(itemObjectPages[target]);

        pageText.text = (currentPage + 1) + "/" + itemObjectPages.Count;
    }

    public void SelectItem(int x, int y, int page)
    {

    }

    /// <summary>
    /// Places the cursor on the cell and restarts its idle animation from time 0. For an item that
    /// is not collected, the name, description and image are blanked.
    /// </summary>
    public void SelectItem(int indexItem)
    {
        BookMenuSectionCollectibleObject targetItem = itemObjects[indexItem];
        CollectibleItem collectible = CollectibleManager.items[indexItem];

        cursor.transform.position = targetItem.transform.position;
        cursor.Play("idle", 0, 0);

        if (AsftuStatic.CurrentSessionData.collectedCollectibleList.Contains(collectible.name))
        {
            nameText.text = collectible.name;
            descText.text = collectible.desc;
            image.sprite = collectible.icon;
        }
        else
        {
            nameText.text = "";
            descText.text = "";
            image.sprite = null;
        }

        // Index 7 gives x 2 and y 1.
        currentX = indexItem % column;
        currentY = Mathf.FloorToInt(indexItem / (float)column);

        // currentY/6 is integer division, so the scrollbar moves one step for every six rows: rows
        // 0 to 5 give the value 1.
        scrollbar.value = 1 - Mathf.FloorToInt(((currentY / 6)))*scrollbarValuePerPage;

    }

    /// <summary>
    /// Cancel is checked on its own. Of the arrow keys, only the first one pressed is used, checked
    /// in the order left, right, up, down.
    /// </summary>
    public override void UpdateDefault()
    {
        if (InputManager.instance.spacejoy.Cancel.WasPressed)
        {
            base.bookMenu.ExitSection();
        }

        if (InputManager.instance.spacejoy.Left.WasPressed)
        {
            MoveX(-1);
        }
        else if (InputManager.instance.spacejoy.Right.WasPressed)
        {
            MoveX(1);
        }
        else if (InputManager.instance.spacejoy.Up.WasPressed)
        {
            MoveY(-1);
        }
        else if (InputManager.instance.spacejoy.Down.WasPressed)
        {
            MoveY(1);
        }
    }

    /// <summary>
    /// Moving right past column 4 goes to column 0 of the next page if there is one, and otherwise
    /// stays put. Moving left past column 0 goes to column 4 of the previous page, or stays at 0. A
    /// target past the last item keeps the old x. For example, with 12 items at (1,2), which is
    /// index 11, right gives index 12; that is refused, so x stays 1.
    /// </summary>
    private void MoveX(int step)
    {
        int newX = currentX + step;

        if (newX >= column)
        {
            if (currentPage < itemObjectPages.Count - 1)
            {
                newX = 0;
                ChangePage(currentPage + 1);
                if (GetItemObjectIndex(newX, currentY, currentPage) >= itemObjects.Count)
                {
                    // The row on the new page is capped at the last item's row. With 1000 items,
                    // (1000-1-999)/5 gives row 0.
                    currentY = Mathf.FloorToInt((itemObjects.Count - 1 - ((itemObjectPages.Count - 1) * maxItemPerPage)) / (float)column);
                }
            }
            else
            {
                newX = currentX;
            }
        }
        else if (newX < 0)
        {
            if (currentPage > 0)
            {
                newX = 4;
                ChangePage(currentPage - 1);
            }
            else
            {
                newX = 0;
            }
        }

        if (GetItemObjectIndex(newX, currentY, currentPage) >= itemObjects.Count)
        {
            newX = currentX;
        }
        currentX = newX;
        SelectItem(GetItemObjectIndex(currentX, currentY, currentPage));
    }

    /// <summary>
    /// Clamps y to 0..998. If the target cell is past the last item, y jumps to the last item's
    /// row, and x moves to the last item's column when that changes the row. With 12 items at
    /// (4,1), down gives index 14, so y becomes 2 and x becomes 1, which selects index 11.
    /// </summary>
    private void MoveY(int step)
    {
        int newY = Mathf.Clamp(currentY + step, 0, row - 1);

        if (GetItemObjectIndex(currentX, newY, currentPage) >= itemObjects.Count)
        {
            newY = Mathf.FloorToInt((itemObjects.Count - 1 - ((itemObjectPages.Count -1)* maxItemPerPage)) / (float)column);
            if (currentY != newY)
            {
                currentX = (itemObjects.Count - 1) % column;
            }
        }

        currentY = newY;
        SelectItem(GetItemObjectIndex(currentX, currentY, currentPage));
    }

    /// <summary>
    /// Turns page, row and column into an index in the item list.
    /// </summary>
    private int GetItemObjectIndex(int x, int y, int page)
    {
        Debug.Log("X" + currentX + "Y" + currentY);
        return page * maxItemPerPage + y * column + x;
    }
}
