// Stand-in for Fungus: FungusManager (the hidden persistent object that holds the library's
// managers) and its SaveManager, with the save point data. The save point members
// (AddSavePoint, CheckIfThereIsSavePoint, GetSaveHistory, Load) and SaveHistory's fields
// (chapter, mapName, playTime, ModifiedDate, Duplicate) are the game's own change to this
// library: a save point records the scene, the map, the chapter, the global flowchart's
// variables and the time; Load takes a slot's data from AsftuSaveManager, puts those variables
// back and moves to the saved scene.
using System;
using System.Collections.Generic;
using System.Globalization;
using com.alvaren.asftu;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Fungus
{
    public sealed class FungusManager : MonoBehaviour
    {
        static FungusManager instance;

        public SaveManager SaveManager { get; private set; }

        /// <summary>Made on first use, on an object that survives scene loads.</summary>
        public static FungusManager Instance
        {
            get
            {
                if (instance == null)
                {
                    var go = new GameObject("FungusManager");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<FungusManager>();
                    instance.SaveManager = go.AddComponent<SaveManager>();
                }
                return instance;
            }
        }
    }

    public static class SaveManagerSignals
    {
        public delegate void SavePointAddedHandler(string savePointKey, string savePointDescription);

        public static event SavePointAddedHandler OnSavePointAdded;

        public static void DoSavePointAdded(string savePointKey, string savePointDescription)
            => OnSavePointAdded?.Invoke(savePointKey, savePointDescription);
    }

    public class SaveManager : MonoBehaviour
    {
        SaveHistory saveHistory;
        int playTimeBefore;
        float sessionStart = Time.unscaledTime;

        /// <summary>Seconds played: since this manager was made, plus the loaded save's time.</summary>
        int PlayTime => playTimeBefore + (int)(Time.unscaledTime - sessionStart);

        public virtual bool CheckIfThereIsSavePoint() => saveHistory != null;

        /// <summary>The latest save point (the live one; copy it with SaveHistory.Duplicate).</summary>
        public virtual SaveHistory GetSaveHistory() => saveHistory;

        /// <summary>Records a save point here: the active scene, the map key, the chapter text, the
        /// global flowchart's variables, the player's position, the play time and the date.</summary>
        public virtual void AddSavePoint(string savePointKey, string savePointDescription)
        {
            var history = new SaveHistory
            {
                sceneName = SceneManager.GetActiveScene().name,
                mapName = savePointKey,
                chapter = savePointDescription,
                playTime = PlayTime,
                modified = DateTime.Now.ToString("o", CultureInfo.InvariantCulture),
            };
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            if (player != null) history.playerPosition = player.transform.position;
            foreach (Variable v in GlobalFlowchart.GetFlowchart().variables)
            {
                if (v != null) history.variables.Add(new SavedVariable { key = v.Key, value = v.ToString() });
            }
            saveHistory = history;
            SaveManagerSignals.DoSavePointAdded(savePointKey, savePointDescription);
        }

        /// <summary>Loads the slot saved under the key: the global variables get their saved
        /// values (those not saved their start values), the global flowchart's blocks stop, and
        /// the game moves to the saved scene with the player at the saved position.</summary>
        public virtual void Load(string saveDataKey)
        {
            FungusSaveData data = AsftuSaveManager.Instance.GetFungusSaveDataWithKey(saveDataKey);
            if (data == null || data.saveHistory == null)
            {
                Debug.LogWarning($"No save data with key '{saveDataKey}'");
                return;
            }
            SaveHistory history = SaveHistory.Duplicate(data.saveHistory);
            Flowchart global = GlobalFlowchart.GetFlowchart();
            global.StopAllBlocks();
            foreach (Variable v in global.variables)
            {
                if (v == null) continue;
                SavedVariable saved = history.variables.Find(s => s.key == v.Key);
                if (saved == null) v.OnReset();
                else v.SetValueFromString(saved.value);
            }
            saveHistory = history;
            playTimeBefore = history.playTime;
            sessionStart = Time.unscaledTime;
            SceneLoad.MoveScene(new SceneLoad.SceneLoadSetting
            {
                sceneName = history.sceneName,
                moveToPosition = history.playerPosition,
                fadeType = SceneLoad.SceneLoadFadeType.Fade,
            });
        }
    }

    /// <summary>One save point. Plain serializable fields only, so it goes through JsonUtility.</summary>
    [Serializable]
    public class SaveHistory
    {
        public string sceneName = "";
        public string mapName = "";
        public string chapter = "";
        /// <summary>Seconds played.</summary>
        public int playTime;
        /// <summary>When it was saved, as a round-trip date text.</summary>
        public string modified = "";
        public Vector2 playerPosition;
        public List<SavedVariable> variables = new List<SavedVariable>();

        /// <summary>The save date for display, e.g. "2024/05/01 13:45".</summary>
        public string ModifiedDate()
        {
            return DateTime.TryParse(modified, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out DateTime date)
                ? date.ToString("yyyy/MM/dd HH:mm", CultureInfo.InvariantCulture)
                : "";
        }

        /// <summary>A deep copy, made through JsonUtility.</summary>
        public static SaveHistory Duplicate(SaveHistory original)
            => original == null ? null : JsonUtility.FromJson<SaveHistory>(JsonUtility.ToJson(original));
    }

    /// <summary>A global variable's value in a save point, as text.</summary>
    [Serializable]
    public class SavedVariable
    {
        public string key = "";
        public string value = "";
    }
}
