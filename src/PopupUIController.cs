/*
 * Shows a message box with one or two buttons and an optional extra object placed inside it, and
 * runs the chosen button's callback after closing. Left and right input from InputManager moves
 * the selection between the buttons, and confirm presses the selected one; mouse clicks go through
 * the buttons' onClick. The cursor slides horizontally to whichever button is selected.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/* Class that spawns a popup message
 * 
 */
public class PopupUIController : MonoBehaviour
{
    public TextMeshProUGUI messageText;
    public GameObject shownGameObject;
    public Button button1;
    public Button button2;
    public Button selectedButton;
    public System.Action button1Action;
    public System.Action button2Action;
    public PauseMenuCursor cursor;

    public bool IsOpen
    {
        get
        {
            return gameObject.activeInHierarchy;
        }
    }

    private void Awake()
    {
        button1.onClick.AddListener(Button1Down);
        button2.onClick.AddListener(Button2Down);

        // Adds a pointer-enter trigger to each button at runtime. ButtonOnEnter has an empty body,
        // so hovering changes nothing.
        EventTrigger trigger = button1.gameObject.AddComponent<EventTrigger>();
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerEnter;
        entry.callback.AddListener((data) => { ButtonOnEnter(); });
        trigger.triggers.Add(entry);
        trigger = button2.gameObject.AddComponent<EventTrigger>();
        entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerEnter;
        entry.callback.AddListener((data) => { ButtonOnEnter(); });
        trigger.triggers.Add(entry);
    }

    /// <summary>
    /// An empty label2 hides button2 and gives a single-button popup. Either action may be null.
    /// </summary>
    public void Show(string message, GameObject goToShown, string label1, System.Action action1=null, string label2="", System.Action action2=null, bool selectButton1=true)
    {
        gameObject.SetActive(true);
        if(goToShown != null)
        {
            // The extra object is copied under the popup and made its second child, just after the
            // first child.
            shownGameObject = Instantiate(goToShown, transform);
            shownGameObject.transform.SetSiblingIndex(1);
        }
        messageText.text = message;
        button1Action = action1;
        button2Action = action2;
        button1.GetComponentInChildren<TextMeshProUGUI>().text = label1;
        if(label2 != "")
        {
            button2.gameObject.SetActive(true);
            button2.GetComponentInChildren<TextMeshProUGUI>().text = label2;
        } else
        {
            button2.gameObject.SetActive(false);
        }
        if(selectButton1)
        {
            SetSelectedButton(button1);
        } else
        {
            SetSelectedButton(button2);
        }

        // Rebuilds every child layout and updates the canvases so the popup reaches its final size
        // within this frame.
        LayoutRebuilder.MarkLayoutForRebuild((RectTransform)transform);
        foreach(var rectTransform in GetComponentsInChildren<RectTransform>())
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(rectTransform);
        }
        Canvas.ForceUpdateCanvases();
    }

    public void Close()
    {
        gameObject.SetActive(false);
        // Only the copy made in Show is destroyed; the object passed to Show is left as it is.
        Destroy(shownGameObject);
        shownGameObject = null;
    }

    public void Button1Down()
    {
        // Closing before the callback runs means a callback that calls Show leaves the new popup
        // open.
        Close();
        if(button1Action != null)
        {
            button1Action();
        }
    }

    public void Button2Down()
    {
        Close();
        if (button2Action != null)
        {
            button2Action();
        }
    }

    public void Update()
    {
        // Left always selects button1 and Right always selects button2. On confirm, any selection
        // other than button1 counts as button2.
        if(InputManager.instance.spacejoy.Left.WasPressed)
        {
            SetSelectedButton(button1);
        } else if(InputManager.instance.spacejoy.Right.WasPressed)
        {
            SetSelectedButton(button2);
        } else if(InputManager.instance.spacejoy.Confirm.WasPressed)
        {
            if(selectedButton == button1)
            {
                Button1Down();
            } else
            {
                Button2Down();
            }
        }
    }

    void SetSelectedButton(Button button)
    {
        selectedButton = button;
        // Only x moves, so the cursor keeps its height and lines up with the selected button's
        // position.
        Vector3 pos = cursor.transform.position;
        pos.x = button.transform.position.x;
        cursor.transform.position = pos;
    }

    void ButtonOnEnter()
    {

    }
}
