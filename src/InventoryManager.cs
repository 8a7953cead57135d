/*
 * Static inventory helpers over the current session's item name lists. currentItemList holds
 * carried items and may contain duplicates. collectedItemList records each name ever picked up,
 * and a name's first pickup is also added to newItemList. items caches every item asset under
 * Interaction/Item; Init must run before GetItem, which matches by asset name and returns null on
 * a miss.
 */
using System.Collections.Generic;
using UnityEngine;

public static class InventoryManager {
	public const string RESOURCE_PATH = "Interaction/Item";
	public static InteractionItemObject[] items;

	public static void Init () {
		items = Resources.LoadAll<InteractionItemObject>(RESOURCE_PATH);
	}

	public static void AddItem(string name){
		AsftuStatic.CurrentSessionData.currentItemList.Add(name);

		if (!AsftuStatic.CurrentSessionData.collectedItemList.Contains(name)) {
            AsftuStatic.CurrentSessionData.collectedItemList.Add(name);
			AsftuStatic.CurrentSessionData.newItemList.Add(name);
		}
	}

	public static void AddItem(InteractionItemObject item){
		if (item != null) {
			AddItem(item.name);
		}
	}

	public static void RemoveItem(int index){
		// Index must lie inside currentItemList.
		AsftuStatic.CurrentSessionData.currentItemList.RemoveAt (index);
	}

	public static void RemoveItem(InteractionItemObject item){
		if (item != null) {
			// List.Remove drops only the first matching name, so one of two duplicate items
			// remains.
			AsftuStatic.CurrentSessionData.currentItemList.Remove (item.name);
		}
	}

	public static InteractionItemObject GetItem(string name){
		for (int i = 0; i < items.Length; i++) {
			if (items [i].name == name) {
				return items [i];
			}
		}

		return null;
	}
}
