using System;
using System.IO;
using com.alvaren.asftu;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Tests that run the game inside the test process, or touch its statics, run alone.</summary>
    [CollectionDefinition("InGame", DisableParallelization = true)]
    public class InGameCollection { }

    /// <summary>
    /// The host run inside the test process, for rules whose state the game keeps but never
    /// prints (quest progress, session lists, audio volumes, fonts). The game initializes once a
    /// process, so the first test boots it (English) into its scene; later tests move to theirs
    /// as a door does.
    /// </summary>
    public static class InGame
    {
        static Host host;
        static readonly StringWriter log = new StringWriter();

        public static void Enter(string scene)
        {
            if (host == null)
            {
                Debug.Output = log;
                host = new Host(GameRun.NewDataDir());
                host.Start(scene);
                Run("wait 5; press Space; wait 60");
            }
            else
            {
                SceneLoad.MoveScene(new SceneLoad.SceneLoadSetting { sceneName = scene, moveToPosition = new Vector2(0, -1.02f) });
                Run("wait 30");
            }
        }

        /// <summary>Runs script lines ("; " between them) and gives back what the game printed.</summary>
        public static string Run(string script)
        {
            log.GetStringBuilder().Clear();
            foreach (string line in script.Split("; ")) host.Do(line);
            return log.ToString();
        }

        public static T Get<T>(string name) where T : Component => Host.FindObject(name).GetComponent<T>();

        public static float PlayerX => PlayerController.instance.transform.position.x;

        /// <summary>A fresh data folder holding main data changed as given, for a game run in its
        /// own process.</summary>
        public static string DataWith(Action<AsftuSaveData> change)
        {
            string dir = GameRun.NewDataDir(), keep = Application.persistentDataPath;
            Application.persistentDataPath = dir;
            AsftuSaveManager.InitNewInstance();
            change(AsftuSaveManager.Instance.mainData);
            AsftuSaveManager.Instance.SaveMainData();
            Application.persistentDataPath = keep;
            if (host != null) AsftuSaveManager.InitNewInstance();
            return dir;
        }
    }
}
