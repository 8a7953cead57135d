using Fungus;
using UnityEngine;
using static Example.Build;

namespace Example
{
    /// <summary>BaseCamp's story blocks the menus read from: a save point, rain, a move to the
    /// Classroom, a talk that fills the text log and two finds for the book's collectibles.</summary>
    public static class CampBlocks
    {
        public static void Build(Transform parent)
        {
            var flowchart = Obj("CampFlowchart", parent).Add<Flowchart>();
            flowchart.localizationId = "CampTalk";

            flowchart.AddBlock("SaveGame", "SaveGame").AddCommand<SaveCommand>().Set("index", 1);

            var rain = flowchart.AddBlock("HeavyRain", "HeavyRain").AddCommand<SetWeatherLevel>();
            rain.Set("level", 2).Set("updateImmediately", true);

            flowchart.AddBlock("ToClassroom", "ToClassroom").AddCommand<MoveSceneFungus>().sceneLoadSetting =
                new com.alvaren.asftu.SceneLoad.SceneLoadSetting { sceneName = "Classroom", moveToObjectName = "FromBaseCamp" };

            // The lines' texts are the I2 terms CampTalk/SAY.<itemId>.
            Block talk = flowchart.AddBlock("CampTalk", "CampTalk");
            string[] lines = { "Did you pack the map?", "Of course.", "Let's go then." };
            for (int i = 0; i < lines.Length; i++)
            {
                var say = talk.AddCommand<SpaceSay>();
                say.storyText = lines[i];
                say.itemId = 100 + i;
            }

            Block find = flowchart.AddBlock("FindTreasures", "FindTreasures");
            foreach (string item in new[] { "Shell", "Stamp" })
            {
                find.AddCommand<AddCollectible>().collectibleItem = Resources.Load<CollectibleItem>("Collectible/" + item);
            }
        }
    }
}
