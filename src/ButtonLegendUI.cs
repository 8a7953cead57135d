/*
 * Shows or hides one legend entry: an icon looked up by key code, plus a text label.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ButtonLegendUI : MonoBehaviour {
	public Image icon;
	public TextMeshProUGUI label;

	public void Hide() => gameObject.SetActive(false);

	public void Show(ButtonLegendManager.KeyCode keycode, string labelString) {
		gameObject.SetActive(true);

		icon.sprite = ButtonLegendManager.GetIcon(keycode);
		// Resizes the image to match the new sprite's own pixel dimensions.
		icon.SetNativeSize();

		label.text = labelString;
	}
}
