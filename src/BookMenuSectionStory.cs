/*
 * Shows the story pages of the book menu, with one bullet per image in the story library. Each
 * bullet selects its own page when clicked. An unlocked page shows its image and description, and
 * a locked page shows a blank image and empty text. While the section has input, left and right
 * step to the previous or next page marked collected in the session data, and cancel returns to
 * the tab row. Bullet sprites are refreshed from the unlock state every time the section opens.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BookMenuSectionStory : BookMenuSection
{
    public Image imageContent;
    public TextMeshProUGUI descText;
    public TextMeshProUGUI pageText;
    public RectTransform bulletContainer;
    public GameObject bulletPrefab;
    public Sprite bulletSpriteLocked;
    public Sprite bulletSpriteUnLocked;
    public Image bulletCursor;

    /// <summary>
    /// Bullet i stands for page i; entry 0 is the prefab object itself and the rest are clones
    /// under bulletContainer.
    /// </summary>
    public Image[] bulletList;

    public int currentPage;

    protected override void InitOverride()
    {
        // The bullet count follows the image library, so 5 images give 5 bullets and page labels
        // "1 / 5" to "5 / 5".
        bulletList = new Image[NirmalaStoryManager.library.imageArr.Length];

        bulletList[0] = bulletPrefab.GetComponent<Image>();
        for (int i = 1; i < bulletList.Length; i++)
        {
            // Copying i into a fresh local gives each listener its own page; a lambda that
            // captured i would read its final value, bulletList.Length.
            int page = i;
            var bullet = Instantiate(bulletPrefab, bulletContainer).GetComponent<Image>();
            bullet.GetComponent<Button>().onClick.AddListener(() => SelectPage(page));
            bulletList[i] = bullet;
        }

        // Starting at -1 makes MovePageForward search from page 0 and land on the first collected
        // page; if none is collected, currentPage stays -1 and the section opens on page 0.
        currentPage = -1;
        MovePageForward();
        base.InitOverride();
    }

    protected override void OpenOverride()
    {
        bookMenu.SetSectionTitle("Tales", sectionIcon);
        base.OpenOverride();

        // setup bullet
        for (int i = 0; i < bulletList.Length; i++)
        {
            // Unlock state can change between openings, so every bullet's sprite is set again
            // here.
            if (NirmalaStoryManager.CheckIfPageUnlocked(i)) { bulletList[i].sprite = bulletSpriteUnLocked; }
            else { bulletList[i].sprite = bulletSpriteLocked; }
        }

        // Rebuilding the layout first settles the bullet positions, which SelectPage copies to the
        // cursor.
        LayoutRebuilder.ForceRebuildLayoutImmediate(bulletList[0].transform.parent.GetComponent<RectTransform>());
        // Max with 0 turns the -1 left by an empty collection into page 0.
        SelectPage(Mathf.Max(currentPage, 0));
        bookMenu.ShowBottomButtonLegend(ButtonLegendManager.KeyCode.Cancel, "BACK");
        bookMenu.ShowBottomButtonLegend(ButtonLegendManager.KeyCode.Arrow, "CHANGE");
    }

    public void SelectPage(int page)
    {
        currentPage = page;

        if (NirmalaStoryManager.CheckIfPageUnlocked(currentPage))
        {
            imageContent.sprite = NirmalaStoryManager.library.imageArr[currentPage];
            descText.text = NirmalaStoryManager.GetDesc(currentPage);
        }
        else
        {
            imageContent.sprite = null;
            descText.text = "";
        }

        // The label is one-based: currentPage 2 with 5 bullets shows "3 / 5".
        pageText.text = (currentPage + 1) + " / " + bulletList.Length;

        bulletCursor.transform.position = bulletList[currentPage].transform.position;

    }

    void MovePageForward()
    {
        // The search starts just after the current page; if no later page is collected, the page
        // stays as it is.
        for (int i = currentPage + 1; i < bulletList.Length; i++)
        {
            if (AsftuStatic.CurrentSessionData.collectedNirmalaStoryList[i]) { SelectPage(i); break; }
        }
    }

    void MovePageBackward()
    {
        // At page 0 the loop does not run, so backward movement stops at the first page.
        for (int i = currentPage - 1; i >= 0; i--)
        {
            if (AsftuStatic.CurrentSessionData.collectedNirmalaStoryList[i]) { SelectPage(i); break; }
        }
    }

    public override void UpdateDefault()
    {
        if (InputManager.instance.spacejoy.Cancel.WasPressed) { bookMenu.ExitSection(); }

        if (InputManager.instance.spacejoy.Left.WasPressed)
        {
            MovePageBackward();
        }
        else if (InputManager.instance.spacejoy.Right.WasPressed)
        {
            MovePageForward();
        }
    }
}
