/*
 * Serializable player settings record; its field initializers give a fresh save its defaults:
 * resolution unset, full volumes and rumble on.
 */
using System;
using UnityEngine;
using com.alvaren.asftu;

[Serializable]
public class AsftuSaveData
{
    public string version, activeLanguage;
    public int resolutionIndex = -1;
    public float masterSoundVolume = 1;
    public float masterMusicVolume = 1;
    public bool rumble = true;
}
