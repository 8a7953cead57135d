/*
 * Serializable save record that pairs a key with a Fungus SaveHistory and stamps the running game
 * version when it is created.
 */
using System;
using Fungus;
using UnityEngine;

[Serializable]
public class FungusSaveData
{
    /// <summary>
    /// The private field is serialized, so the key is saved but can only be set through the
    /// constructor.
    /// </summary>
    [SerializeField]
    private string key;
    public string Key
    {
        get
        {
            return key;
        }
    }

    public string gameVersion;
    public SaveHistory saveHistory;

    public FungusSaveData(string key)
    {
        this.key = key;
        gameVersion = Application.version;
    }
}
