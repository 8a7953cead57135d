/*
 * Builds the Playground scene under one root: scenery with colliders, interactable objects on a
 * shared ground line, two NPCs, props, and a Fungus flowchart. Its block names match the messages
 * the interactables send, such as ReadSign, StepPuddle and BellRang. Interactable, Npc and Box set
 * up the repeated parts. Sound appends a sound-effect command to a block, and Tween gives a
 * command a duration, waiting and linear easing. Several blocks turn player control off first and
 * back on at the end, and most finish with a sound command.
 */
using System;
using System.Collections.Generic;
using com.alvaren.asftu;
using DG.Tweening;
using Fungus;
using UnityEngine;
using static Example.Build;

namespace Example
{
    /// <summary>
    /// A test ground for the player, interaction, dialogue and the scene commands: a wall, two
    /// surfaces, a sign, a crate, Raya, a bell, a puddle, a ball, a flag and a patrolling guard,
    /// and a flowchart whose blocks answer their messages.
    /// </summary>
    public static class PlaygroundScene
    {
        /// <summary>
        /// This ground height is shared by the wall, every Interactable and the guard, and it
        /// matches the player's start height.
        /// </summary>
        const float Ground = -1.02f;

        [Scene("Playground")]
        static void Playground()
        {
            GameObject root = GameScenes.Root("PlaygroundRoot");
            Transform r = root.transform;
            GameScenes.Map("Playground", -1, 5, "event:/BGM/Playground").transform.SetParent(r);

            // The wall's 0.4 by 2 box is tagged Obstacle; no other object in this scene gets a
            // tag.
            Box(SpriteObj("Wall", r, "wall", -2.6f, Ground), 0.4f, 2f).tag = "Obstacle";
            // Grass spans -2.7 to -0.3 in x and the deck spans -0.3 to 3.0 (centre ± half width),
            // so the two surfaces meet with no gap. Both tops sit at -1.4.
            Box(SpriteObj("Grass", r, "grass", -1.5f, -1.6f), 2.4f, 0.4f).Add<Surface>(s => s.surfaceType = Surface.SurfaceType.Grass);
            Box(SpriteObj("Deck", r, "deck", 1.35f, -1.6f), 3.3f, 0.4f).Add<Surface>(s => s.surfaceType = Surface.SurfaceType.Wood);
            // Swaps {sparkle} and {/sparkle} for {b} and {/b} in dialogue text; Raya's first line
            // below uses it.
            Obj("SparkleTag", r).Add<CustomTag>(t =>
            {
                t.tagStartSymbol = "{sparkle}";
                t.tagEndSymbol = "{/sparkle}";
                t.replaceTagStartWith = "{b}";
                t.replaceTagEndWith = "{/b}";
            });

            // Read when facing right only.
            var sign = Interactable<InteractableObject_FungusMessage>("Sign", r, 1f, "sign", "ReadSign");
            sign.type = InteractableObject.InteractionTriggerType.Key;
            // InputDirection is a non-public enum nested in the sign's base class, so it is found
            // by reflection and built from its underlying value with Enum.ToObject. If that type
            // is not found, GetNestedType returns null and Enum.ToObject throws.
            sign.Set("receiveInputFromDirection", Enum.ToObject(sign.GetType().BaseType.GetNestedType("InputDirection", System.Reflection.BindingFlags.NonPublic), 1));
            // The crate gets an empty option list.
            Interactable<InteractableObject_OpenInteractionMenu>("Crate", r, -1.3f, "crate", "Crate").interactionOptionList = new List<InteractionOptionType>();

            GameObject raya = Interactable<InteractableObject_OpenInteractionMenu>("Raya", r, 2.2f, "raya", "Raya", o =>
            {
                // Raya offers Talk and SpaceDive and has her own interact position 0.6 to the
                // side. canBeFlipped lets that setup follow her facing.
                o.interactionOptionList = new List<InteractionOptionType> { InteractionOptionType.Talk, InteractionOptionType.SpaceDive };
                o.haveInteractPosition = true;
                o.Set("interactPosition", new Vector2(0.6f, 0));
                o.canBeFlipped = true;
            }).gameObject;
            // Raya does not patrol and stands at 2.5. Her flower is placed 0.8 above her, the same
            // height the player's flower uses.
            Npc(raya, false, 2.5f).spacediveFlower.position = new Vector2(0, 0.8f);

            // The bell sends an empty message and acts through its listInteract steps instead.
            GameObject bell = Interactable<Interactable>("Bell", r, 3.4f, "bell", "").gameObject;
            Animator bellAnim = bell.Add<Animator>().SetClip("idle", 1f, null, true).SetClip("ring", 1f);
            // The steps run in listed order: ring while waiting 1 s, then the BellRang block while
            // waiting 0.5 s, then back to the idle clip.
            bell.GetComponent<Interactable>().listInteract = new List<Interaction>
            {
                new Interaction { interactType = Interaction.InteractEffect.Animation, ObjectAnim = bellAnim, animState = "ring", waitTillFinished = true, customWaitTime = 1f },
                new Interaction { interactType = Interaction.InteractEffect.CallDialog, fungusMessage = "BellRang", waitTillFinished = true, customWaitTime = 0.5f },
                new Interaction { interactType = Interaction.InteractEffect.Animation, ObjectAnim = bellAnim, animState = "idle" },
            };
            var puddle = Interactable<InteractableObject_FungusMessage>("Puddle", r, 4.4f, "puddle", "StepPuddle");
            // Replaces the 0.6 by 1 size that Interactable gave the puddle's box with a narrower
            // 0.4 by 1.
            puddle.GetComponent<BoxCollider2D>().size = new Vector2(0.4f, 1f);

            SpriteRenderer ball = SpriteObj("Ball", r, "ball", 5, 0);
            var flag = SpriteObj("Flag", r, "flag", -0.5f, 0.5f).gameObject.Add<tk2dSpriteAnimator>();
            var props = SpriteObj("Props", r, "props", 3, 0.5f).gameObject.Add<AnimatorData>();
            props.gameObject.Add<Animator>();
            // The guard turns at each point with no wait.
            NPCController guard = Npc(SpriteObj("Guard", r, "guard", 6, Ground).gameObject, true, 5.5f, 6.5f).Set("waitDelay", 0f);

            Flowchart fc = Obj("Flowchart", r).Add<Flowchart>();
            fc.localizationId = "Playground";
            // PlayerName is read by the {$PlayerName} token in Raya_Talk.
            fc.gameObject.Add<StringVariable>(v => { v.Key = "PlayerName"; v.Value = "Atma"; v.Scope = VariableScope.Public; });
            // EnterFrom_Initializer gives the player the key and the flashlight; Raya_Key later
            // removes the same key object.
            Block b = fc.AddBlock("EnterFrom_Initializer", "EnterFrom_Initializer");
            // Resources.Load returns null when there is no asset of that type at the path.
            var key = Resources.Load<InteractionItemObject>("Interaction/Item/Key");
            b.AddCommand<AddItem>().item = key;
            b.AddCommand<AddItem>().item = Resources.Load<InteractionItemObject>("Interaction/Item/Flashlight");
            Sound(fc.AddBlock("ReadSign", "ReadSign"), "Sign");
            Sound(fc.AddBlock("BellRang", "BellRang"), "Bell");
            Sound(fc.AddBlock("Raya_Talk_before", "Raya_Talk_before"), "Raya_Notice");
            b = fc.AddBlock("Raya_Key", "Raya_Key");
            Sound(b, "Raya_Key");
            b.AddCommand<RemoveItem>().item = key;
            Sound(fc.AddBlock("Raya_NoItemInteraction", "Raya_NoItemInteraction"), "Raya_NoThanks");
            Sound(fc.AddBlock("CantDoInteraction", "CantDoInteraction"), "CantDo");

            // The puddle pushes the player 0.8 to the left over 0.3 s with control off. Because
            // the move waits for completion, control returns only after the push.
            b = fc.AddBlock("StepPuddle", "StepPuddle");
            b.AddCommand<SetPlayerControl>().Set("IsControllable", false);
            Sound(b, "Splash");
            // Each name passed to Set follows that command's own member spelling; here it is
            // WaitForCompletion, while Tween uses waitForCompletion.
            b.AddCommand<SetPlayerPosition>().Set("position", new Vector2(-0.8f, 0)).Set("positionIsRelative", true).Set("duration", 0.3f).Set("WaitForCompletion", true);
            b.AddCommand<SetPlayerControl>().Set("IsControllable", true);

            b = fc.AddBlock("Raya_Talk", "Raya_Talk");
            b.AddCommand<SetPlayerControl>().Set("IsControllable", false);
            // Atma shows a question balloon before the two lines.
            b.AddCommand<ExpressionCommand>().Set("spaceCharacter", SpaceSay.CharSay.Atma).Set("expressionBalloon", ExpressionBalloonBox.Expression.Question);
            // Raya's line turns her to face left. Its text becomes "Hi Atma!" through the
            // variable, and the sparkle tags become bold through the custom tag above.
            var say = b.AddCommand<SpaceSay>().Set("spaceCharacter", SpaceSay.CharSay.Raya).Set("rayaState", AnimationStateRaya.talk);
            say.storyText = "Hi {$PlayerName}! {sparkle}Lovely{/sparkle} day.";
            say.itemId = 100;
            say.setCharDirection = true;
            say.facingLeft = true;
            say = b.AddCommand<SpaceSay>().Set("spaceCharacter", SpaceSay.CharSay.Atma).Set("atmaState", AnimationStateAtma.talk);
            say.storyText = "Hello, Raya.";
            say.itemId = 101;
            b.AddCommand<SetPlayerControl>().Set("IsControllable", true);

            b = fc.AddBlock("Shots", "Shots");
            // Four camera tweens of 0.5 s each wait for completion, so the block reaches ShotsDone
            // after about 2 s.
            var center = b.AddCommand<CameraCenterToObjects>();
            center.objects = new[] { raya.transform, bell.transform };
            Tween(center, 0.5f);
            Tween(b.AddCommand<CameraFungus>(), 0.5f).position = new Vector2(1, 0.5f);
            Tween(b.AddCommand<CameraSize>(), 0.5f).size = 2f;
            Tween(b.AddCommand<MoveCameraX>(), 0.5f).position = 4f;
            Sound(b, "ShotsDone");
            b = fc.AddBlock("Follow", "Follow");
            b.AddCommand<CameraFollowPlayer>().followPlayer = true;
            // Follow first turns following on, then snaps the camera to the player at once.
            b.AddCommand<CameraCenterToPlayerImmediately>();

            b = fc.AddBlock("Walkabout", "Walkabout");
            b.AddCommand<SetPlayerControl>().Set("IsControllable", false);
            // AnimationType is non-public in SetPlayerPosition, so it is reached by reflection and
            // filled from underlying value 1.
            b.AddCommand<SetPlayerPosition>().Set("position", new Vector2(1, 0)).Set("positionIsRelative", true).Set("duration", 0.5f)
                .Set("WaitForCompletion", true).Set("animationType", Enum.ToObject(typeof(SetPlayerPosition).GetNestedType("AnimationType", System.Reflection.BindingFlags.NonPublic), 1));
            b.AddCommand<SetPlayerDirection>().isFacingLeft = true;
            b.AddCommand<SetPlayerAnimation>().Set("animState", AnimationStateAtma.openBook).Set("waitDuration", 0.5f);
            b.AddCommand<SetPlayerDirectionToObject>().objectTransform = bell.transform;
            // interactableObjet is the member name exactly as spelled on the command.
            b.AddCommand<MovePlayerToInteract>().Set("interactableObjet", raya.GetComponent<InteractableObject>());
            // This last move goes to the absolute point (0, Ground) over 1 s, and unlike the
            // earlier moves it does not wait.
            b.AddCommand<SetPlayerPosition>().Set("position", new Vector2(0, Ground)).Set("duration", 1f);
            Sound(b, "WalkaboutDone");
            b = fc.AddBlock("Vanish", "Vanish");
            b.AddCommand<SetPlayerActive>().Set("active", false);
            b = fc.AddBlock("Appear", "Appear");
            // Appear also gives control back; Vanish does not change control.
            b.AddCommand<SetPlayerActive>().Set("active", true);
            b.AddCommand<SetPlayerControl>().Set("IsControllable", true);

            b = fc.AddBlock("Moves", "Moves");
            // Moves the ball to (4, 9) over 0.5 s, then applies SetObjectPosition with direction Y
            // and pos (9, 1, 0).
            var move = Tween(b.AddCommand<MoveObjectFungus>(), 0.5f);
            move.objectToMove = ball.transform;
            move.position = new Vector2(4, 9);
            var place = b.AddCommand<SetObjectPosition>();
            place.targetObject = ball.transform;
            place.direction = AxisEnum.Y;
            place.pos = new Vector3(9, 1, 0);
            b.AddCommand<ChangeSprite>(c => { c.sr = ball; c.sprite = Art("ballRed"); });
            b.AddCommand<ObjectDirection>(c => { c.sr = ball; c.FlipX = true; });
            // The guard's patrol becomes a single relative point at -2.
            b.AddCommand<SetNPCPatrolPosition>(c => { c.npc = guard; c.patrolingPosition = new[] { -2f }; c.positionIsRelative = true; });
            b.AddCommand<SetNPCSpacediveFlowerVisibility>().Set("npc", raya.GetComponent<NPCController>()).Set("visible", true);
            Sound(b, "MovesDone");
            b = fc.AddBlock("FlagWave", "FlagWave");
            var flagClips = Obj("FlagClips", r).Add<tk2dSpriteAnimation>(l => l.clips = new[] { new tk2dSpriteAnimationClip { name = "still" }, new tk2dSpriteAnimationClip { name = "wave" } });
            // clipID 1 is the second clip in this library, wave.
            b.AddCommand<SetTK2DAnimation>(c => c.SpriteToAnimate = flag).Set("library", flagClips).Set("clipID", 1);
            Sound(b, "FlagWaved");
            b = fc.AddBlock("Animate", "Animate");
            // selectedAnimation 1 picks spin from the two clips, and the command runs for 2 s.
            b.AddCommand<SetUniversalAnimation>(c => { c.animator = props; c.clips = new[] { new AnimationClip { name = "rest" }, new AnimationClip { name = "spin" } }; c.selectedAnimation = 1; })
                .Set("duration", 2f);
            Sound(b, "Animated");
        }

        /// <summary>
        /// This overload of AddCommand runs an initialiser on the new command before returning it.
        /// Calls that pass a lambda pick this one.
        /// </summary>
        static T AddCommand<T>(this Block block, Action<T> init) where T : Command
        {
            T c = block.AddCommand<T>();
            init(c);
            return c;
        }

        /// <summary>
        /// Returns the GameObject rather than the renderer, so callers can tag it or add components
        /// in the same expression.
        /// </summary>
        static GameObject Box(SpriteRenderer sr, float w, float h)
        {
            sr.gameObject.Add<BoxCollider2D>(c => c.size = new Vector2(w, h));
            return sr.gameObject;
        }

        /// <summary>
        /// Every interactable stands on Ground with a 0.6 by 1 box. init runs after spriteRenderer
        /// and fungusMessage are set, so it can add to or override them.
        /// </summary>
        static T Interactable<T>(string name, Transform parent, float x, string sprite, string message, Action<T> init = null) where T : InteractableObject
        {
            SpriteRenderer sr = SpriteObj(name, parent, sprite, x, Ground);
            Box(sr, 0.6f, 1f);
            return sr.gameObject.Add<T>(o =>
            {
                o.spriteRenderer = sr;
                o.Set("fungusMessage", message);
                init?.Invoke(o);
            });
        }

        /// <summary>
        /// Gives the NPC the same idle, walk and talk lengths and fourth argument as the player's
        /// clips. positions are the patrol points, for example 5.5 and 6.5 for the guard, or the
        /// single 2.5 for Raya.
        /// </summary>
        static NPCController Npc(GameObject go, bool patrol, params float[] positions)
        {
            go.Add<Animator>().SetClip("idle", 1f, null, true).SetClip("walk", 0.8f, null, true).SetClip("talk", 1f, null, true);
            return go.Add<NPCController>(n => n.Set("isPatrolling", patrol).Set("patrollingPos", positions));
        }

        /// <summary>
        /// The name is appended to event:/SFX/, so Sound(b, "Bell") plays event:/SFX/Bell as an
        /// SFX-type play.
        /// </summary>
        static void Sound(Block block, string name)
        {
            var play = block.AddCommand<FungusFMODPlay>();
            play.eventAudio = "event:/SFX/" + name;
            play.typeFMOD = FungusFMODPlay.tipe.SFX;
        }

        /// <summary>
        /// The chain has to yield the command as T to be returned. Every command passed here is set
        /// to wait for completion and to ease linearly.
        /// </summary>
        static T Tween<T>(T command, float duration) where T : Command
            => command.Set("duration", duration).Set("waitForCompletion", true).Set("ease", Ease.Linear);
    }
}
