/*
 * Fungus command that switches the WeatherManager singleton on or off and continues; its summary
 * shows the flag.
 */
using Fungus;
using UnityEngine;

[CommandInfo("Space Singleton", "SetWeatherManager", "SetWeatherManager")]
public class SetWeatherManager : Command
{
    [SerializeField]
    private bool active;

    public override void OnEnter()
    {
        WeatherManager.Instance.SetActivity( active);
        Continue();
    }

    public override string GetSummary()
    {
        return active.ToString();
    }
}
