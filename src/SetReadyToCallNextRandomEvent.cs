/*
 * Fungus command that tells the referenced SceneRandomEventManager it may call its next random
 * event, then continues; its summary names the manager.
 */
using Fungus;

[CommandInfo("Space Singleton", "SetReadyToCallNextRandomEvent", "SetReadyToCallNextRandomEvent")]
public class SetReadyToCallNextRandomEvent : Command
{
    public SceneRandomEventManager randomEventManager;
    public override void OnEnter()
    {
        randomEventManager.SetReadyToCallRandomEvent();
        Continue();
    }
    public override string GetSummary()
    {
        string s = "";
        if (randomEventManager) s += randomEventManager.name;
        return s;
    }
}
