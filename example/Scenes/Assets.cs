using Fungus;
using UnityEngine;
using static Example.Build;

namespace Example
{
    /// <summary>The data assets the scenes reference, and the prefabs the code loads.</summary>
    public static class Assets
    {
        public static BucketListLibrary BucketList => Resources.Load<BucketListLibrary>("BucketListLibrary");
        public static ButtonLegendLibrary ButtonLegends => Resources.Load<ButtonLegendLibrary>("ButtonLegendLibrary");
        public static NirmalaStoryLibrary NirmalaStory => Resources.Load<NirmalaStoryLibrary>("NirmalaStoryLibrary");

        /// <summary>The global flowchart, with the blocks that must outlive a scene swap.</summary>
        [Prefab("GlobalFlowchart")]
        static GameObject GlobalFlowchartPrefab()
        {
            GameObject go = Obj("GlobalFlowchart");
            var flowchart = go.Add<GlobalFlowchart>();
            flowchart.AddBlock("EnterUnbound", "EnterUnbound").AddCommand<FungusUnbound>().Set("isEnteringUnbound", true);
            flowchart.AddBlock("LeaveUnbound", "LeaveUnbound").AddCommand<FungusUnbound>().Set("scene", "BaseCamp");
            return go;
        }

        [Prefab("SpacediveFlower")]
        static GameObject SpacediveFlower()
        {
            var flower = SpriteObj("SpacediveFlowerTarget", null, "flower").gameObject.Add<Animator>();
            flower.SetClip("bloom", 1f);
            return flower.gameObject;
        }

        [Prefab("Cloud")]
        static GameObject Cloud()
        {
            GameObject go = SpriteObj("Cloud", null, "cloud").gameObject;
            go.Add<Cloud>();
            return go;
        }

        [Prefab("ExpressionBalloon")]
        static GameObject ExpressionBalloon()
        {
            GameObject go = Obj("ExpressionBalloon");
            go.Add<ExpressionBalloonBox>(b =>
            {
                b.sr = go.Add<SpriteRenderer>();
                b.expressionSprites = new[] { (Sprite)null, Art("exclamation"), Art("exclamation2"), Art("question"), Art("dots") };
            });
            return go;
        }

        [Prefab("DebugPanel")]
        static GameObject DebugPanel()
        {
            GameObject go = Ui("DebugPanel");
            go.Add<Canvas>();
            go.Add<DebugPanel>(p =>
            {
                p.Title = Ui("DebugTitle", go.transform, 0, 200).Add<UnityEngine.UI.Text>();
                p.textParent = Ui("DebugTexts", go.transform).transform;
                p.textPre = Ui("DebugText", p.textParent).Add<UnityEngine.UI.Text>();
                p.TextList.Add(p.textPre);
                p.menuInfo = new[] { "Story", "Minigames" };
                p.MiniGames = new[] { new MiniGamesDebugList { title = "Jankenpon", scene = "Jankenpon" } };
            });
            return go;
        }
    }
}
