using Fungus;
using UnityEngine;
using static Example.Build;

namespace Example
{
    /// <summary>A field to gather in: collectibles and quests given by Fungus messages, and the
    /// bucket-list board.</summary>
    public static class CollectionScene
    {
        [Scene("Collection")]
        static void Collection()
        {
            GameObject root = GameScenes.Root("CollectionRoot");
            GameScenes.Map("Collection", -4, 4, "event:/BGM/Field").transform.SetParent(root.transform);
            var flowchart = Obj("Flowchart", root.transform).Add<Flowchart>();
            void Find(string message, string item) =>
                flowchart.AddBlock(message, message).AddCommand<AddCollectible>().collectibleItem = Resources.Load<CollectibleItem>("Collectible/" + item);
            Find("FindFeather", "Feather");
            Find("FindShell", "Shell");
            QuestData cat = Resources.Load<QuestData>("Quest/FindTheCat");
            QuestData birds = Resources.Load<QuestData>("Quest/FeedTheBirds");
            flowchart.AddBlock("TakeCatQuest", "TakeCatQuest").AddCommand<AddQuest>().questData = cat;
            flowchart.AddBlock("WishBirds", "WishBirds").AddCommand<AddQuestToBucketList>().questData = birds;
            Progress("PetCat", cat, 1);
            Progress("FeedBirds", birds, 1.5f);
            void Progress(string message, QuestData quest, float amount)
            {
                var add = flowchart.AddBlock(message, message).AddCommand<AddQuestProgress>();
                add.questData = quest;
                add.progress = amount;
            }

            // The bucket list: one line to be copied down into twelve.
            GameObject board = SpriteObj("BucketBoard", root.transform, "bucketBoard", -2, 1).gameObject;
            board.Add<MinigameBucketList>(b => b.textPrefab = WorldText("BucketLine", board.transform, "", 0, 1.3f));
        }
    }
}
