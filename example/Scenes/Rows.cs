using Fungus;
using UnityEngine;
using static Example.Build;

namespace Example
{
    /// <summary>A scene whose dialogue block comes from spreadsheet rows. The editor tool that
    /// imports the rows is not part of the game's scripts, so the builder plays its part: each row
    /// becomes a command of the row's key, filled through its ConvertFrom.</summary>
    public static class RowScenes
    {
        /// <summary>The sheet: a key and the cells by column (0 speaker, 1 text, 2 animation
        /// state, 3 set direction, 4 facing left, 6 camera position, 11 expression, 12 expression
        /// camera position); an empty cell is no cell, a null one is kept as null.</summary>
        static readonly string[][] Sheet =
        {
            new[] { "SpaceSay", "Erik", "Hello from the sheet", "talk", "true", "true" },
            new[] { "SpaceSay", "Guard", "Who goes there?", "talk", "", "", "", "TRUE" },
            new[] { "Expression", "Atma", "", "", "", "", "", "", "", "", "", "", "Question", "false" },
            new[] { "Expression", "Nobody", "", "", "", "", "", "", "", "", "", "", "Angry" },
            new[] { "SpaceSay", "Atma", "Back to you", "Talk", "yes" },
            new[] { "SpaceSay", "Stranger", "Anyone there?", "", null },
        };

        [Scene("SheetScene")]
        static void SheetScene()
        {
            GameObject root = GameScenes.Root("SheetRoot");
            GameScenes.Map("SheetScene", -3, 3).transform.SetParent(root.transform);
            Speaker("Erik", root.transform, 1.5f);
            Speaker("Guard", root.transform, -1.5f);

            var flowchart = Obj("Flowchart", root.transform).Add<Flowchart>();
            Block block = flowchart.AddBlock("Rows", "Rows");
            foreach (string[] cells in Sheet)
            {
                var row = new SpreadSheetFungusCommand { key = cells[0] };
                for (int i = 1; i < cells.Length; i++)
                    if (cells[i] != "") row.args[i - 1] = cells[i];
                Command command = row.key == "SpaceSay" ? block.AddCommand<SpaceSay>() : (Command)block.AddCommand<ExpressionCommand>();
                ((SpreadsheetFungusCommandConverter)command).ConvertFrom(row);
                Debug.Log($"Row {row.key}: {command.GetSummary()}");
            }
        }

        static void Speaker(string name, Transform parent, float x)
        {
            var sr = SpriteObj(name, parent, name.ToLower(), x, -1.02f);
            sr.gameObject.Add<Animator>().SetClip("idle", 1f, null, true).SetClip("talk", 1f, null, true);
        }
    }
}
