/*
 * Asset holding the icon sprite that the interaction menu loads from Resources by option name.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New InteractionObject", menuName = "InteractionObject", order = 51)]
public class InteractionObject : ScriptableObject {
	public Sprite icon;
}
