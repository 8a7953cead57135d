/*
 * Texts on one save-slot row: map, chapter and slot name.
 */
using UnityEngine;
using TMPro;

public class SaveSlotBar : MonoBehaviour
{
    public TextMeshProUGUI mapName;
    public TextMeshProUGUI chpDesc;
    public TextMeshProUGUI slotName;
}
