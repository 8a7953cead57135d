/*
 * Turns the horizontal distance between this object and the player into a 0–1 volume factor, which
 * grows or shrinks with nearness depending on the chosen setting.
 */
using UnityEngine;

public class FmodParameterVolumeModifierFromDistance : MonoBehaviour {
    private enum FmodSettingParameterVolumeFromDistanceSetting {
        nearestStronger=0,
        nearestWeakest
    }
    public float lowDistance = 0;
    public float highDistance;
    [SerializeField] FmodSettingParameterVolumeFromDistanceSetting setting = FmodSettingParameterVolumeFromDistanceSetting.nearestStronger;

    public float GetVolumeModifier()
    {
        float distance = Mathf.Abs(this.transform.position.x - com.alvaren.asftu.PlayerController.instance.transform.position.x);
        distance -= lowDistance;
        // With lowDistance 2 and highDistance 10, a gap of 7 gives (7-2)/10 = 0.5, a gap under 2
        // gives 0, and a gap of 12 or more gives 1.
        distance = Mathf.Clamp(distance / highDistance, 0, 1);
        if(setting==FmodSettingParameterVolumeFromDistanceSetting.nearestStronger)
        {
            return 1 - distance;
        }
        else
        {
            return distance;
        }
    }
}
