/*
 * Checks the collecting, inventory and quest rules in the Collection scene. The announcement and
 * bucket-list tests read screen dumps from a separate game process. The others run the game inside
 * the test process through InGame and read its static lists, so the class sits in the InGame
 * collection and runs alone, and the state one in-process test leaves carries over to the next.
 */
using System.Linq;
using Xunit;

using static Tests.GameRun;

namespace Tests
{
    [Collection("InGame")]
    public class CollectionTests
    {
        /// <summary>
        /// Boot prefix: Space takes the preselected language, then 60 wait steps pass before the
        /// test's own lines.
        /// </summary>
        const string Boot = "wait 5; press Space; wait 60; ";


        [Fact]
        public void CollectibleIsAnnouncedOnceSlidingInHoldingOutThenPausingBeforeTheNext()
        {
            string[] s = Screens(GameRun.Run(Boot + "message FindFeather; message FindShell; message FindFeather; "
                + "wait 5; show; wait 15; show; wait 50; show; wait 40; show; call NotificationManager.Reset; wait 70; show", "Collection"));
            // Five steps in, the regex accepts an x from 330 to 419, so the label is still sliding
            // toward the 320 where it holds.
            Assert.Matches(@"Label: ""Feather"" \((3[3-9]\d|4[01]\d)", s[0]);
            Assert.Contains("Label: \"Feather\" (320, 200)", s[1]);
            // At 70 steps the feather is gone and the shell has not come in yet: this is the pause
            // between two announcements.
            Assert.DoesNotContain("Label", s[2]);
            Assert.Contains("Label: \"Shell\" (320, 200)", s[3]);
            // Reset while it holds: it still slides out.
            Assert.DoesNotContain("Label", s[4]);
        }

        [Fact]
        public void CollectibleAndInventoryListsHoldDuplicatesOnlyInHand()
        {
            InGame.Enter("Collection");
            AsftuStatic.ResetGame(true);
            InGame.Run("message FindFeather; message FindFeather; wait 2");
            var session = AsftuStatic.CurrentSessionData;
            // After ResetGame the collected list already holds Cimol, and the second FindFeather
            // adds to neither list.
            Assert.Equal(new[] { "Cimol", "Feather" }, session.collectedCollectibleList);
            Assert.Equal(new[] { "Feather" }, session.newCollectibleList);

            // The holding rules behind the AddItem and RemoveItem commands.
            InventoryManager.AddItem("Key");
            InventoryManager.AddItem("Key");
            InventoryManager.AddItem(InventoryManager.GetItem("Flashlight"));
            InventoryManager.AddItem("Baton");
            Assert.Equal(new[] { "Key", "Key", "Flashlight", "Baton" }, session.currentItemList);
            // Baton is not new because the collected list already held it, along with Ladder; only
            // the current list keeps the second Key.
            Assert.Equal(new[] { "Key", "Flashlight" }, session.newItemList);
            Assert.Equal(new[] { "Baton", "Ladder", "Key", "Flashlight" }, session.collectedItemList);
            Assert.Null(InventoryManager.GetItem("Nope"));
            InventoryManager.RemoveItem(InventoryManager.GetItem("Key"));
            // Removing the item drops the first Key, which leaves Key, Flashlight, Baton;
            // RemoveItem(1) then drops Flashlight by its index.
            InventoryManager.RemoveItem(1);
            Assert.Equal(new[] { "Key", "Baton" }, session.currentItemList);
        }

        [Fact]
        public void BucketListStartsTwelveLinesAndTypesEachAddedQuest()
        {
            string[] s = Screens(GameRun.Run(Boot + "call BucketBoard.StartMiniGame; call BucketBoard.AddQuest Quest/HelpRaya; "
                + "call BucketBoard.AddQuest Quest/FindTheCat; wait 8; show; wait 60; show", "Collection"));
            Assert.Equal(12, s[1].Split('\n').Count(l => l.StartsWith("BucketLine")));
            // Eight steps in, the first line is still typing: the regex allows '- H' plus at most
            // four more letters.
            Assert.Matches(@"BucketLine: ""- H\w{0,4}"" \(-2, 2.3\)", s[0]);
            Assert.Contains("BucketLine: \"- HelpRaya\" (-2, 2.3)", s[1]);
            Assert.Contains("BucketLine(Clone): \"- FindTheCat\" (-2, 2.06)", s[1]);
            // Lines step down by 0.24, so the clone sits at 2.06 and twelve lines end at 2.3 - 11
            // × 0.24 = -0.34, the empty last one.
            Assert.Contains("\"\" (-2, -0.34)", s[1]);
        }

        [Fact]
        public void ToDoQuestCompletesWhenProgressReachesItsRequirement()
        {
            InGame.Enter("Collection");
            InGame.Run("message TakeCatQuest; message PetCat; message PetCat; wait 1");
            QuestSaveData cat = QuestManager.activeTodoList.Single(q => q.name == "FindTheCat");
            Assert.Equal(2, cat.progress);
            // Two pets give a progress of 2, below the requirement that the third pet meets.
            Assert.DoesNotContain(cat.questData, QuestManager.completedTodoList);
            InGame.Run("message PetCat; wait 1");
            Assert.Equal(3, cat.progress);
            Assert.Contains(cat.questData, QuestManager.completedTodoList);
            // Completed, it leaves the active list and is listed once, however often it is done again.
            InGame.Run("message PetCat; message PetCat; wait 1");
            Assert.DoesNotContain(cat, QuestManager.activeTodoList);
            Assert.Single(QuestManager.completedTodoList, cat.questData);
        }

        [Fact]
        public void CompletedBucketListQuestGainsNoMore()
        {
            InGame.Enter("Collection");
            InGame.Run("message WishBirds; message FeedBirds; wait 1");
            QuestSaveData birds = QuestManager.bucketList.Single(q => q.name == "FeedTheBirds");
            // One FeedBirds gives 1.5, so the second of the next three reaches 3 and the third
            // adds nothing.
            Assert.Equal(1.5f, birds.progress);
            InGame.Run("message FeedBirds; message FeedBirds; message FeedBirds; wait 1");
            Assert.Equal(3f, birds.progress);
        }
    }
}
