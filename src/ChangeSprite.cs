/*
 * Fungus command that puts the chosen sprite on a sprite renderer and then moves straight on.
 */
using Fungus;
using UnityEngine;

[CommandInfo("Sprite Renderer", "Change Object Sprite", "Change sprite renderer sprite")]
public class ChangeSprite : Command
{
    public SpriteRenderer sr;
    public Sprite sprite;
    public override void OnEnter()
    {
        sr.sprite = sprite;

        Continue();
    }

    public override string GetSummary()
    {
        // A null sprite adds nothing, so the summary then ends after "into ".
        if (sr) return sr.name + " replaced into " + sprite;
        else return "no object to replace";
    }
}
