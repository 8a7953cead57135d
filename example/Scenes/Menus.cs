/*
 * Builds the persistent pause menu and book menu canvases, plus three UI prefabs. Small helpers
 * make the repeated parts. Option puts a text label, optional localization and a Cursor on one
 * object, and SettingsOption adds a highlight arrow to that. Legends makes the three-item legend
 * row used by both menus. Section makes a hidden book section and lets a callback fill in its own
 * fields. The prefab builders are tagged with the same paths the sections load from Resources:
 * UI/SaveSlot for the save list, UI/LogDialogBox for the history log and UI/CollectibleItem for
 * the collectible list.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    public static partial class Persistent
    {
        static ButtonLegendUI[] Legends(Transform parent)
        {
            // The row sits 250 below its parent's centre. Legend i is at x 120i, so the three
            // legends sit at 0, 120 and 240, each with its label 40 to the right of its icon.
            var row = Ui("Legends", parent, 0, -250);
            var legends = new ButtonLegendUI[3];
            for (int i = 0; i < legends.Length; i++)
            {
                legends[i] = Ui("Legend" + i, row.transform, i * 120, 0).Add<ButtonLegendUI>();
                legends[i].icon = Img("Icon", legends[i].transform);
                legends[i].label = Tmp("Label", legends[i].transform, "", 40, 0);
            }
            return legends;
        }

        static PauseMenuCursor Cursor(Transform parent)
        {
            // The cursor sits 80 to the left of its option, with an arrow and a plate as children.
            var cursor = Ui("Cursor", parent, -80, 0).Add<PauseMenuCursor>();
            cursor.arrow = Img("Arrow", cursor.transform, "cursorArrow");
            cursor.plate = Img("Plate", cursor.transform, "cursorPlate");
            return cursor;
        }

        /// <summary>A menu option: its label on the same object (localized when a term is given)
        /// and a cursor beside it.</summary>
        static T Option<T>(string name, Transform parent, string label, float y, string term = null) where T : PauseMenuButtonUI
        {
            // The label text component lives on the option object itself, so localization and the
            // button component act on that same object.
            GameObject go = Ui(name, parent, 0, y);
            go.Add<TMPro.TextMeshProUGUI>(t => t.text = label);
            // Only options given a term get a localization component; without one, the label stays
            // exactly as passed.
            if (term != null) go.Add<LocalizedTextMeshProUGUI>(l => l.key = term);
            var option = go.Add<T>();
            // Each option owns a separate cursor child.
            option.menuCursor = Cursor(go.transform);
            return option;
        }

        static void PauseMenuObject()
        {
            GameObject root = Ui("PauseMenu");
            root.Add<Canvas>();
            GameObject container = Ui("PauseContainer", root.transform);
            var main = Ui("PauseMain", container.transform).Add<PauseMenuChildMain>(m =>
            {
                // Main options step down by 40, from 100 to -140. Save, Load and History pass no
                // term, so their labels are not localized.
                m.resumeOption = Option<PauseMenuButtonUI>("Resume", m.transform, "Resume", 100, "Global/resume");
                m.saveOption = Option<PauseMenuButtonUI>("Save", m.transform, "Save", 60);
                m.loadOption = Option<PauseMenuButtonUI>("Load", m.transform, "Load", 20);
                m.settingsOption = Option<PauseMenuButtonUI>("Settings", m.transform, "Settings", -20, "Global/settings");
                m.historyOption = Option<PauseMenuButtonUI>("History", m.transform, "History", -60);
                m.mainMenuOption = Option<PauseMenuButtonUI>("MainMenu", m.transform, "Main Menu", -100, "Global/mainMenu");
                m.exitOption = Option<PauseMenuButtonUI>("Exit", m.transform, "Exit", -140, "Global/exit");
            });
            var settings = Ui("PauseSettings", container.transform).Add<PauseMenuChildSettings>(s =>
            {
                // Each value sits on its option's row, so a hidden option hides its value too.
                s.languageOption = SettingsOption("Language", s.transform, 100);
                // Values sit at x 200 on their row, to the right of the highlight arrow that
                // SettingsOption puts at 150. Sound and music show a bar image instead of text.
                s.languageValueOption = Tmp("LanguageValue", s.languageOption.transform, "", 200);
                s.resolutionOption = SettingsOption("Resolution", s.transform, 60);
                s.resolutionValueOption = Tmp("ResolutionValue", s.resolutionOption.transform, "", 200);
                s.displayOption = SettingsOption("Display", s.transform, 20);
                s.displayValueOption = Tmp("DisplayValue", s.displayOption.transform, "", 200);
                s.soundOption = SettingsOption("Sound", s.transform, -20);
                s.soundBarOption = Img("SoundBar", s.soundOption.transform, "bar", 200);
                s.musicOption = SettingsOption("Music", s.transform, -60);
                s.musicBarOption = Img("MusicBar", s.musicOption.transform, "bar", 200);
                s.rumbleOption = SettingsOption("Rumble", s.transform, -100);
                s.rumbleOptionOption = Tmp("RumbleValue", s.rumbleOption.transform, "", 200);
                // Default is a plain option at -140, so it has no highlight arrow and no term.
                s.defaultOption = Option<PauseMenuButtonUI>("Default", s.transform, "Default", -140);
            });
            var saveLoad = Ui("PauseSaveLoad", container.transform).Add<PauseMenuChildSaveLoad>(s =>
            {
                // Slots come from the UI/SaveSlot prefab built below. Two are shown at once, and
                // the scrollbar sits at x 300.
                s.saveSlotPrefab = Resources.Load<GameObject>("UI/SaveSlot");
                s.saveSlotContainer = (RectTransform)Ui("SaveSlots", s.transform).transform;
                s.numberOfSlotCanBeShown = 2;
                s.scrollbar = Ui("SaveScrollbar", s.transform, 300, 0).Add<Scrollbar>();
                // The listener ignores the scrollbar's value argument and just calls
                // ScrollBarValueChanged.
                s.scrollbar.onValueChanged.AddListener(_ => s.ScrollBarValueChanged());
                // The pair beside the chosen slot shares one parent, shown and hidden together.
                var options = Ui("SlotOptions", s.transform, 250, 0).transform;
                s.saveLoadButton = Option<PauseMenuButtonUI>("SaveLoadButton", options, "Save", 0);
                // The delete option sits 40 below the save/load button in the shared SlotOptions
                // parent.
                s.deleteButton = Option<PauseMenuButtonUI>("DeleteButton", options, "Delete", -40);
            });
            var history = Ui("PauseHistory", container.transform).Add<PauseMenuChildHistory>(h =>
            {
                h.backOption = Ui("HistoryBack", h.transform);
                h.logDialogMask = (RectTransform)Ui("LogMask", h.transform).transform;
                // The mask is 600 by 400 and the log container under it is 600 by 3500, so most of
                // the log lies outside the window. The scrollbar again sits at x 300.
                h.logDialogMask.sizeDelta = new Vector2(600, 400);
                h.logDialogBoxContainer = (RectTransform)Ui("LogContainer", h.logDialogMask).transform;
                h.logDialogBoxContainer.sizeDelta = new Vector2(600, 3500);
                // Log entries come from the UI/LogDialogBox prefab built below.
                h.logDialogBoxPrefab = Resources.Load<GameObject>("UI/LogDialogBox");
                h.scrollbar = Ui("HistoryScrollbar", h.transform, 300, 0).Add<Scrollbar>();
            });
            var popup = Ui("Popup", root.transform).Add<PopupUIController>(p =>
            {
                p.messageText = Tmp("PopupMessage", p.transform, "", 0, 40);
                // The two buttons sit at x -60 and 60, each with a Label text child. The cursor is
                // then moved to (-60, -70), 30 below the first button.
                p.button1 = Ui("PopupButton1", p.transform, -60, -40).Add<Button>();
                Tmp("Label", p.button1.transform);
                p.button2 = Ui("PopupButton2", p.transform, 60, -40).Add<Button>();
                Tmp("Label", p.button2.transform);
                p.cursor = Cursor(p.transform);
                p.cursor.transform.localPosition = new Vector3(-60, -70, 0);
            });
            // The popup is switched off only after its fields have been set in the callback.
            popup.gameObject.SetActive(false);
            root.Add<PauseMenu>(p =>
            {
                p.container = container;
                p.childMain = main;
                p.childSettings = settings;
                p.childSaveLoad = saveLoad;
                p.childHistory = history;
                // Back, title, version and legends are built under the container, beside the four
                // child panels rather than inside any of them. Back sits at -200, below the lowest
                // main option at -140.
                p.backButton = Option<PauseMenuButtonUI>("Back", container.transform, "Back", -200);
                p.titleText = Tmp("Title", container.transform, "", 0, 200);
                p.versionText = Tmp("Version", container.transform, "", 300, -280);
                p.bottomButtonLegendArr = Legends(container.transform);
                p.popup = popup;
            });
        }

        static PauseMenuButtonSettingsUI SettingsOption(string name, Transform parent, float y)
        {
            // The term is "Global/" plus the lowercased name, so Resolution maps to
            // Global/resolution. The label text is the name itself.
            var option = Option<PauseMenuButtonSettingsUI>(name, parent, name, y, "Global/" + name.ToLowerInvariant());
            // The highlight arrow sits at x 150, between the label and the value placed at 200.
            // Only its GameObject is kept.
            option.highlightArrow = Img("HighlightArrow", option.transform, "highlightArrow", 150, 0).gameObject;
            return option;
        }

        [Prefab("UI/SaveSlot")]
        static GameObject SaveSlot()
        {
            GameObject go = Ui("SaveSlot");
            go.Add<PauseMenuChildSaveSlot>(s =>
            {
                // Both frame sprites are passed by name, and the Frame image starts with the
                // normal one.
                s.Set("normalFrameSprite", Art("slotFrame"));
                s.Set("emptyFrameSprite", Art("slotFrameEmpty"));
                s.frame = Img("Frame", go.transform, "slotFrame");
                s.selectedFrame = Img("SelectedFrame", go.transform, "slotSelected");
                // The index sits at -200 on the left, chapter and location are stacked at x -100,
                // date and play time at x 100, and the empty text is centred.
                s.indexText = Tmp("Index", go.transform, "", -200, 0);
                s.chapterText = Tmp("Chapter", go.transform, "", -100, 20);
                s.locationText = Tmp("Location", go.transform, "", -100, -20);
                s.dateText = Tmp("Date", go.transform, "", 100, 20);
                s.playTimeText = Tmp("PlayTime", go.transform, "", 100, -20);
                s.emptyText = Tmp("Empty", go.transform);
            });
            return go;
        }

        [Prefab("UI/LogDialogBox")]
        static GameObject LogDialogBox()
        {
            GameObject go = Ui("LogDialogBox");
            go.Add<LogDialogBoxUI>(l =>
            {
                // The speaker name sits 250 to the left of the centred dialog text.
                l.nameText = Tmp("Name", go.transform, "", -250, 0);
                l.dialogText = Tmp("Dialog", go.transform);
            });
            return go;
        }

        static void BookMenuObject()
        {
            GameObject root = Ui("BookMenuUI");
            root.Add<Canvas>();
            // The blur image starts inactive. Sections and tabs all go under BookContainer, with
            // the tab row at y 220 and the top legends at 260 above it.
            var blur = Img("Blur", root.transform, "blur");
            blur.gameObject.SetActive(false);
            var main = (RectTransform)Ui("BookContainer", root.transform).transform;
            var selections = (RectTransform)Ui("MenuSelections", main, 0, 220).transform;
            var topLegends = Ui("TopLegends", main, 0, 260);
            topLegends.Add<CanvasGroup>();
            // The buttons slide on their own x (from -30 to 0) as they appear, so each one's place
            // in the row is carried by its icon.
            BookMenuSelectionButton Section(string name, float x, BookMenuSection section)
            {
                // Each tab is a Button plus a BookMenuSelectionButton. For Quest the icon sprites
                // are QuestIcon and QuestIconSelected, and the hidden NewIcon sits 20 above the
                // icon.
                GameObject go = Ui(name + "Button", selections);
                go.Add<Button>();
                return go.Add<BookMenuSelectionButton>(b =>
                {
                    b.icon = Img("Icon", go.transform, name + "Icon", x);
                    b.selectedIcon = Art(name + "IconSelected");
                    b.deselectedIcon = Art(name + "Icon");
                    b.targetSection = section;
                    b.Set("newIcon", Img("NewIcon", go.transform, "newIcon", x, 20).Hide());
                });
            }
            // Plain makes a section with no extra fields, used for Quest, Map and Inventory.
            BookMenuSection Plain(string name) => Section<BookMenuSection>(name, main, (go, s) => { });
            var animator = root.Add<Animator>();
            // UnscaledTime lets the book animations play even while Time.timeScale is 0.
            animator.updateMode = AnimatorUpdateMode.UnscaledTime;
            // Open and both flips carry a done name (AnimationOpenDone and AnimationFlipDone),
            // with the two flips sharing one; Close has none. Flips last 0.3, against 0.5 for open
            // and close.
            animator.SetClip("BookMenu_Open", 0.5f, "AnimationOpenDone").SetClip("BookMenu_Close", 0.5f)
                .SetClip("BookMenu_FlipRight", 0.3f, "AnimationFlipDone").SetClip("BookMenu_FlipLeft", 0.3f, "AnimationFlipDone");
            root.Add<BookMenuUI>(b =>
            {
                b.blur = blur;
                b.animator = animator;
                b.mainContainer = main;
                b.Set("menuSelectionContainer", selections);
                // Each section is built as an argument before its tab, so the section object joins
                // BookContainer first. Tabs run from x -200 to 200 in steps of 100.
                b.questSelectionButton = Section("Quest", -200, Plain("Quest"));
                b.mapSelectionButton = Section("Map", -100, Plain("Map"));
                b.inventorySelectionButton = Section("Inventory", 0, Plain("Inventory"));
                b.collectibleSelectionButton = Section("Collectible", 100, CollectibleSection(main));
                b.storySelectionButton = Section("Story", 200, StorySection(main));
                b.Set("sectionTitleText", Tmp("SectionTitle", main, "", 0, 180));
                b.Set("sectionIcon", Img("SectionIcon", main, null, -100, 180));
                b.Set("bookSeparator", Ui("Separator", main).Add<CanvasGroup>());
                b.Set("closeBtn", (RectTransform)Img("CloseButton", main, "close", 300, 250).transform);
                b.topButtonLegendIconLeft = Img("TopLegendLeft", topLegends.transform, null, -260, 0);
                b.topButtonLegendIconRight = Img("TopLegendRight", topLegends.transform, null, 260, 0);
                // The bottom legends use the same three-item row as the pause menu, placed here
                // under BookContainer.
                b.bottomButtonLegendArr = Legends(main);
            });
        }

        /// <summary>A hidden book section named after its tab, with its icon and canvas group
        /// wired as the inspector would.</summary>
        static T Section<T>(string name, Transform parent, Action<GameObject, T> fill) where T : BookMenuSection
        {
            // Section objects are named after the tab plus "Section", such as CollectibleSection.
            GameObject go = Ui(name + "Section", parent);
            var group = go.Add<CanvasGroup>();
            // The object is switched off before T is added, so T's Awake waits until the section
            // is activated.
            go.SetActive(false);
            return go.Add<T>(s =>
            {
                s.sectionIcon = Art(name + "Icon");
                s.canvasGroup = group;
                // fill runs last, after the icon and canvas group are set, so it can rely on both
                // or replace them.
                fill(go, s);
            });
        }

        static BookMenuSection CollectibleSection(Transform parent)
        {
            return Section<BookMenuSectionCollectible>("Collectible", parent, (go, s) =>
            {
                // Items come from the UI/CollectibleItem prefab built below. Details sit on the
                // right at x 200, and the item page is on the left at -150.
                s.itemObjectPrefab = Resources.Load<GameObject>("UI/CollectibleItem");
                s.nameText = Tmp("CollectibleName", go.transform, "", 200, 100);
                s.descText = Tmp("CollectibleDesc", go.transform, "", 200, 0);
                s.pageText = Tmp("CollectiblePage", go.transform, "", 0, -200);
                s.image = Img("CollectibleImage", go.transform, null, 200, 150);
                // The cursor is an image with its own Animator.
                s.cursor = Img("CollectibleCursor", go.transform, "cursor").gameObject.Add<Animator>();
                s.itemObjectPage = (RectTransform)Ui("CollectiblePage0", go.transform, -150, 0).transform;
                s.scrollbar = Ui("CollectibleScrollbar", go.transform, 300, 0).Add<Scrollbar>();
            });
        }

        [Prefab("UI/CollectibleItem")]
        static GameObject CollectibleItemObject()
        {
            GameObject go = Ui("CollectibleItem");
            go.Add<BookMenuSectionCollectibleObject>(o =>
            {
                o.icon = Img("Icon", go.transform);
                // Each item has a filled icon and an empty-slot icon.
                o.emptyIcon = Img("EmptyIcon", go.transform, "collectibleEmpty");
            });
            return go;
        }

        static BookMenuSection StorySection(Transform parent)
        {
            return Section<BookMenuSectionStory>("Story", parent, (go, s) =>
            {
                s.imageContent = Img("StoryImage", go.transform);
                s.descText = Tmp("StoryDesc", go.transform, "", 0, -150);
                s.pageText = Tmp("StoryPage", go.transform, "", 0, -200);
                s.bulletContainer = (RectTransform)Ui("Bullets", go.transform, 0, -240).transform;
                // The bullet template is a live Button child of the bullet container and uses the
                // locked sprite, so it stays inside that container itself.
                s.bulletPrefab = Img("Bullet", s.bulletContainer, "bulletLocked").gameObject;
                s.bulletPrefab.Add<Button>();
                s.bulletSpriteLocked = Art("bulletLocked");
                s.bulletSpriteUnLocked = Art("bulletUnlocked");
                s.bulletCursor = Img("BulletCursor", go.transform, "bulletCursor");
            });
        }
    }
}
