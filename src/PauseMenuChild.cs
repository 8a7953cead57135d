/*
 * Base behaviour for a screen shown inside a pause menu. Open activates it, closes the sibling the
 * menu records as open, records itself as current and then runs a subclass hook. UpdateDefault
 * turns at most one button press per call into an overridable handler.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseMenuChild : MonoBehaviour {

    protected PauseMenu pauseMenu;

    /// <summary>
    /// Must run before Open, which dereferences pauseMenu.
    /// </summary>
    public void Init(PauseMenu pauseMenu) {
        this.pauseMenu = pauseMenu;
        InitOverride();
    }

    protected virtual void InitOverride() {

    }

    public void Open(bool reset = true) {
        gameObject.SetActive(true);

        pauseMenu.HideBottomButtonLegends();

        // Skipping Close when reopening the current child keeps the object from being deactivated
        // right after SetActive(true).
        if (pauseMenu.currentOpenedChild != null && pauseMenu.currentOpenedChild != this) {
            pauseMenu.currentOpenedChild.Close();
        }
        pauseMenu.currentOpenedChild = this;
        // Forces layout sizes to be current before OpenOverride runs.
        LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());

        OpenOverride(reset);
    }

    protected virtual void OpenOverride(bool reset = true) {

    }

    public virtual void Close() {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The else-if order makes Down win over Up, Left, Right, Confirm and Cancel when several are
    /// pressed together.
    /// </summary>
    public virtual void UpdateDefault() {
        if (InputManager.instance.spacejoy.Down.WasPressed) {
            InputDown();
        } else if (InputManager.instance.spacejoy.Up.WasPressed) {
            InputUp();
        } else if (InputManager.instance.spacejoy.Left.WasPressed) {
            InputLeft();
        } else if (InputManager.instance.spacejoy.Right.WasPressed) {
            InputRight();
        } else if (InputManager.instance.spacejoy.Confirm.WasPressed) {
            InputConfirm();
        } else if (InputManager.instance.spacejoy.Cancel.WasPressed) {
            InputCancel();
        }
    }

    public virtual void InputDown() {

    }

    public virtual void InputUp() {

    }

    public virtual void InputLeft() {

    }

    public virtual void InputRight() {

    }

    public virtual void InputConfirm() {

    }

    public virtual void InputCancel() {

    }
}
