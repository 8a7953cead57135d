/*
 * Fungus command that shows or hides the border object held by the SceneLoad instance, then
 * continues.
 */
using Fungus;
using UnityEngine;
using com.alvaren.asftu;

[CommandInfo("Space Singleton", "SetBorderVisibility", "SetBorderVisibility")]
public class SetBorderVisibility : Command
{
    [SerializeField]
    private bool visible = true;

    public override void OnEnter()
    {
        SceneLoad.instance.border.gameObject.SetActive(visible);
        Continue();
    }
}
