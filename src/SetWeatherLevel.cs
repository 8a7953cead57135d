/*
 * Fungus command that stores a weather level in the global flowchart's General_WeatherLevel
 * integer, and can ask WeatherManager to update the weather at once.
 */
using Fungus;
using UnityEngine;

[CommandInfo("Space Singleton", "SetWeatherLevel", "SetWeatherLevel")]
public class SetWeatherLevel : Command
{
    [SerializeField]
    private int level;
    [SerializeField]
    private bool updateImmediately = false;
 
    public override void OnEnter()
    {
        GlobalFlowchart.GetFlowchart().SetIntegerVariable("General_WeatherLevel",level);
        // When this is off, only the variable changes here.
        if(updateImmediately)
        {
            WeatherManager.Instance.UpdateWeather();
        }
        Continue();
    }

    public override string GetSummary()
    {
        return level.ToString();
    }
}
