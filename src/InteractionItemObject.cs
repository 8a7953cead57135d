/*
 * Item asset that adds a description text to the icon of an interaction asset.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New InteractionItemObject", menuName = "InteractionItemObject", order = 51)]
public class InteractionItemObject : InteractionObject {
	public string desc;
}
