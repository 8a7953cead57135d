/*
 * Fungus command that sets a sprite renderer's X and Y flip flags.
 */
using Fungus;
using System;
using UnityEngine;

[CommandInfo("Sprite Renderer", "Set Object direction", "Facing right or left via sprite renderer")]
public class ObjectDirection : Command
{
    public SpriteRenderer sr;
    public bool FlipX, FlipY;

    public override void OnEnter()
    {
        // Both flags are written on every run, so an unchecked flag undoes an earlier flip.
        sr.flipX = FlipX;
        sr.flipY = FlipY;
        Continue();
    }

    public override string GetSummary()
    {
        string s = "";

        if (sr) 
        {
            s += sr.name;
            if (FlipX) s += " Flipped X ";

            if (FlipY) s += " Flipped Y";
        }
        else s += "No Sprite Renderer";

        return s;
    }
}
