/*
 * Builds the persistent player object and the dialog bubble in code, one component at a time.
 * Player creates the body first: its sprite, box collider, gravity-free rigidbody and animator
 * clips. It then adds the child balloons and the flower. The PlayerController goes on last,
 * because it is handed components made earlier and child trees built by the helpers below. Each
 * helper builds one tree under the given parent and returns the component that the controller or
 * the caller stores.
 */
using com.alvaren.asftu;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    public static partial class Persistent
    {
        /// <summary>Atma, the persistent player, with the clips whose events the code waits on.</summary>
        static void Player()
        {
            // A y of -1.02 is the same ground height the Playground scene uses for its objects, so
            // the player stands on their line.
            GameObject atma = Obj("Atma", null, 0, -1.02f);
            atma.tag = "Player";
            atma.Add<SpriteRenderer>(r => r.sprite = Art("atma"));
            atma.Add<BoxCollider2D>(b => b.size = new Vector2(0.3f, 1f));
            // A gravity scale of 0 keeps the body from falling, so vertical position changes only
            // when something moves it directly.
            atma.Add<Rigidbody2D>(r => r.gravityScale = 0);
            Animator anim = atma.Add<Animator>();
            // The fourth argument true is given only to idle, walk, run and talk. Walk and run
            // both fire SetReadyToMove at 0 and their step event at 0.5. Both turn clips name
            // FinishTurn. Brake names BrakeEnd and fires EmitRunEndParticle at 0.
            anim.SetClip("idle", 1f, null, true)
                .SetClip("walk", 0.8f, "stepSound", true).AddEvent("walk", 0f, "SetReadyToMove").AddEvent("walk", 0.5f, "stepSound")
                .SetClip("run", 0.5f, "EmitRunParticle", true).AddEvent("run", 0f, "SetReadyToMove").AddEvent("run", 0.5f, "EmitRunParticle")
                .SetClip("walkTurn", 0.3f, "FinishTurn").SetClip("runTurn", 0.3f, "FinishTurn")
                .SetClip("brake", 0.4f, "BrakeEnd").AddEvent("brake", 0f, "EmitRunEndParticle")
                .SetClip("idleB", 2f).SetClip("idleC", 2f).SetClip("idleD", 2f).SetClip("talk", 1f, null, true)
                .SetClip("openBook", 1f).SetClip("closeBook", 1f).SetClip("openBookSpacedive", 1f);

            var interact = atma.Add<CharacterInteract>(c =>
            {
                // Both balloons sit 0.7 above the player's centre and are switched off right after
                // creation, so they start hidden.
                c.interactiveBalloon = SpriteObj("InteractiveBalloon", atma.transform, "balloonInteract", 0, 0.7f).gameObject;
                c.signBalloon = SpriteObj("SignBalloon", atma.transform, "balloonSign", 0, 0.7f).gameObject;
                c.interactiveBalloon.SetActive(false);
                c.signBalloon.SetActive(false);
            });
            var automated = atma.Add<PlayerAutomatedController>();
            // The flower sits at 0.8, just above the balloons, has a single bloom clip and starts
            // inactive.
            var flower = SpriteObj("SpacediveFlower", atma.transform, "flower", 0, 0.8f).gameObject.Add<Animator>();
            flower.SetClip("bloom", 1f);
            flower.gameObject.SetActive(false);

            // The controller is added last because its setup reads interact, automated and flower,
            // and builds the colliders, particles and menu as children of atma.
            atma.Add<PlayerController>(p =>
            {
                p.SPEED_WALK = 1f;
                p.isControllable = true;
                p.ableRun = true;
                // Members set through Set are named by string, so each name has to match the
                // member on PlayerController exactly.
                p.Set("colliderLeft", SideCollider("ColliderLeft", atma.transform, -0.2f));
                p.Set("colliderRight", SideCollider("ColliderRight", atma.transform, 0.2f));
                p.spacediveFlower = flower;
                p.charInteract = interact;
                p.interactionMenu = InteractionMenuObject(atma.transform);
                p.automatedController = automated;
                // Dust and Water each produce four particle objects, eight in all, with names such
                // as DustStepLeft and WaterEndRight.
                p.Set("dustParticle", Particles("Dust", atma.transform));
                p.Set("waterParticle", Particles("Water", atma.transform));
            });
        }

        /// <summary>
        /// Each side box is 0.15 wide at x ±0.2, so it spans 0.125 to 0.275 from the centre. That
        /// overlaps the 0.3-wide body box, whose edges are at ±0.15, by 0.025.
        /// </summary>
        static PlayerCollider SideCollider(string name, Transform parent, float x)
        {
            GameObject go = Obj(name, parent, x, 0);
            go.Add<BoxCollider2D>(b => b.size = new Vector2(0.15f, 0.9f));
            return go.Add<PlayerCollider>();
        }

        /// <summary>
        /// Step and end emitters share the same spots, ±0.15 in x and -0.5 in y. That y is the
        /// bottom edge of the 1-unit-tall body box centred on the player.
        /// </summary>
        static RunParticle Particles(string name, Transform parent)
        {
            return new RunParticle
            {
                stepLeft = Obj(name + "StepLeft", parent, -0.15f, -0.5f).Add<ParticleSystem>(),
                stepRight = Obj(name + "StepRight", parent, 0.15f, -0.5f).Add<ParticleSystem>(),
                endLeft = Obj(name + "EndLeft", parent, -0.15f, -0.5f).Add<ParticleSystem>(),
                endRight = Obj(name + "EndRight", parent, 0.15f, -0.5f).Add<ParticleSystem>(),
            };
        }

        /// <summary>Five option slots in a row above the player, and the label of the chosen one.</summary>
        static InteractionMenu InteractionMenuObject(Transform parent)
        {
            GameObject root = Obj("InteractionMenu", parent, 0, 1f);
            var slots = new InteractionOptionUI[5];
            for (int i = 0; i < slots.Length; i++)
            {
                // Slot x is (i - 2) * 0.4, giving -0.8, -0.4, 0, 0.4 and 0.8, so the middle slot
                // (i = 2) sits directly over the player.
                var slot = SpriteObj("Option" + i, root.transform, "optionOff", (i - 2) * 0.4f, 0).gameObject.Add<InteractionOptionUI>();
                slot.offSprite = Art("optionOff");
                slot.onSprite = Art("optionOn");
                slot.iconObject = SpriteObj("Icon", slot.transform, null);
                slot.openDeltaPosition = new Vector3(0, -0.2f, 0);
                // The next and previous deltas are the 0.4 slot spacing with opposite signs: next
                // is a shift of one slot to the left, previous one slot to the right.
                slot.moveNextDeltaPosition = new Vector3(-0.4f, 0, 0);
                slot.movePrevDeltaPosition = new Vector3(0.4f, 0, 0);
                slots[i] = slot;
            }
            var labelContainer = Ui("LabelContainer", root.transform, 0, 0.4f);
            labelContainer.Add<Canvas>(c => c.renderMode = RenderMode.WorldSpace);
            var menu = root.Add<InteractionMenu>(m =>
            {
                m.optionUIArr = slots;
                m.labelContainer = labelContainer;
                m.label = Tmp("OptionLabel", labelContainer.transform);
                m.soundOpen = "event:/SFX/Menu_Open";
                m.soundCancel = "event:/SFX/Menu_Cancel";
                m.soundScroll = "event:/SFX/Menu_Scroll";
                m.soundSelect = "event:/SFX/Menu_Select";
            });
            // The menu root starts inactive. Its label container sits 0.4 above the slot row.
            root.SetActive(false);
            return menu;
        }

        /// <summary>
        /// Discards the root that DialogBoxTree returns.
        /// </summary>
        static void DialogBoxObject() => DialogBoxTree();

        /// <summary>The speech bubble: a world-space canvas at 0.01 scale with its panel, text,
        /// pointer and expander.</summary>
        [Prefab("say Dialog/DialogBox")]
        static GameObject DialogBoxTree()
        {
            GameObject root = Ui("DialogBox");
            // At 0.01 scale, the 200 by 60 panel measures 2 by 0.6 world units, and the pointer's
            // -40 offset puts it 0.4 units below the root.
            root.transform.localScale = new Vector3(0.01f, 0.01f, 1f);
            root.Add<Canvas>(c => c.renderMode = RenderMode.WorldSpace);
            var container = root.Add<CanvasGroup>();
            var panel = (RectTransform)Ui("DialogPanel", root.transform).transform;
            panel.sizeDelta = new Vector2(200, 60);
            var box = Img("Box", panel, "dialogBox");
            var expander = (RectTransform)Ui("Expander", panel).transform;
            expander.sizeDelta = new Vector2(200, 60);
            // StoryText is created under the panel but is not stored on DialogBox.
            Tmp("StoryText", panel);
            var pointer = Img("Pointer", root.transform, "dialogPointer", 0, -40);
            root.Add<DialogBox>(d =>
            {
                d.pointer = (RectTransform)pointer.transform;
                d.dialogPanel = panel;
                d.expander = expander;
                // pointerColor and box are set by name and receive the Image components
                // themselves.
                d.Set("pointerColor", pointer);
                d.Set("box", box);
                d.container = container;
            });
            return root;
        }
    }
}
