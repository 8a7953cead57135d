/*
 * Builds a scene that puts the game's audio components side by side. The Flowchart gets one block
 * per message, each holding a single FMOD play or stop command for one sound type, plus one block
 * that starts the radio's emitter. Other objects carry one-shot players, step sounds on walkers,
 * distance-based FMOD parameter modifiers, a fading AudioSource, slider objects with audio and
 * text entries, and an animation event that plays a clip. Walker and Slider are shared builders
 * for the walking figures and the stretched trigger objects.
 */
using System.Collections.Generic;
using Fungus;
using FMODUnity;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    /// <summary>A room of sounds: Fungus sound commands answering messages, emitters, walkers,
    /// distance modifiers of the music, a fading jukebox and sliders that follow the player.</summary>
    public static class SoundRoomScene
    {
        [Scene("SoundRoom")]
        static void SoundRoom()
        {
            GameObject root = GameScenes.Root("SoundRoomRoot");
            GameScenes.Map("SoundRoom", -6, 6, "event:/BGM/SoundRoom", "event:/AMBN/SoundRoom").transform.SetParent(root.transform);
            Transform t = root.transform;

            var radio = Obj("Radio", t, 2, -1).Add<StudioEventEmitter>(e => e.Event = "event:/SFX/RadioSong");
            var flowchart = Obj("Flowchart", t).Add<Flowchart>();
            // Local helper: adds a block named by the message with one FungusFMODPlay for the
            // event path and type; Stop does the same with FungusFMODStop and no event path.
            void Play(string message, string sound, FungusFMODPlay.tipe type)
            {
                var play = flowchart.AddBlock(message, message).AddCommand<FungusFMODPlay>();
                play.eventAudio = sound;
                play.typeFMOD = type;
            }
            void Stop(string message, FungusFMODStop.tipe type) => flowchart.AddBlock(message, message).AddCommand<FungusFMODStop>().typeFMOD = type;
            Play("PlayMusic", "event:/BGM/Piano", FungusFMODPlay.tipe.BGM);
            Stop("StopMusic", FungusFMODStop.tipe.BGM);
            Play("PlayWind", "event:/AMBN/Wind", FungusFMODPlay.tipe.ambience);
            Stop("StopWind", FungusFMODStop.tipe.ambience);
            Play("PlayChime", "event:/SFX/Chime", FungusFMODPlay.tipe.SFX);
            Stop("StopChime", FungusFMODStop.tipe.SFX);
            // This block's command is pointed at the StudioEventEmitter built on Radio above.
            flowchart.AddBlock("TurnOnRadio", "TurnOnRadio").AddCommand<PlayFMODSoundEmitter>().studioEventEmitter = radio;

            Obj("Bell", t, -1, 0).Add<IndividualFMODPlay>(p => p.soundToPlay = "event:/SFX/Bell");
            // Clapper gets an empty event path, while Bell at the same place gets a real one.
            Obj("Clapper", t, -1, 0).Add<IndividualFMODPlay>(p => p.soundToPlay = "");

            // Walkers whose walk clip calls WalkSound on each step, as its animation events do.
            Walker("Walker", t, 4).gameObject.Add<NPCWalkingSoundComponent>(w => w.soundEvent = "event:/SFX/NPCStep");
            GameObject stroller = Walker("Stroller", t, -4).gameObject;
            // The collider and the gravity-free Rigidbody2D let the stroller touch the MetalFloor
            // trigger below; Unity raises no trigger events between two colliders when neither has
            // a Rigidbody2D.
            stroller.Add<BoxCollider2D>();
            stroller.Add<Rigidbody2D>(r => r.gravityScale = 0);
            stroller.Add<WalkingSoundComponent>();
            // The floor stands at the stroller's x = -4 and at its foot height of -1.02.
            GameObject metal = Obj("MetalFloor", t, -4, -1.02f);
            metal.Add<BoxCollider2D>(b => b.isTrigger = true);
            metal.Add<Surface>(f => f.surfaceType = Surface.SurfaceType.Metal);

            // Speaker sets both distances, 1 and 4; Echo changes only highDistance, to 8.
            Obj("Speaker", t, 3, 0).Add<FmodParameterVolumeModifierFromDistance>(m => { m.lowDistance = 1; m.highDistance = 4; });
            Obj("Echo", t, -2, 0).Add<FmodParameterVolumeModifierFromDistance>(m => m.highDistance = 8)
                .Set("setting", 1); // nearestWeakest

            GameObject jukebox = Obj("Jukebox", t, 5, -1);
            // The Calm clip is loaded from Resources and loops; the FadingAudioSource on the same
            // object is given a FadeSpeed of 1.
            jukebox.Add<AudioSource>(a => { a.clip = Resources.Load<AudioClip>("Audio/Calm"); a.loop = true; });
            jukebox.Add<FadingAudioSource>(f => f.FadeSpeed = 1f);

            // A hall four units wide around x = 0: its music swells to the right, its echo to the left.
            GameObject hall = Slider("Hall", t);
            // The entries are AudioSource children of the hall; HallMusic is capped at 0.8 and
            // HallEcho is reversed.
            hall.Add<audioSlider>().Set("audio", new List<audioProperty>
            {
                new audioProperty { audio = Obj("HallMusic", hall.transform).Add<AudioSource>(), maxVolume = 0.8f },
                new audioProperty { audio = Obj("HallEcho", hall.transform).Add<AudioSource>(), reversed = true },
            });
            GameObject gallery = Slider("Gallery", t);
            var canvas = Ui("GalleryCanvas", gallery.transform);
            canvas.Add<Canvas>(c => c.renderMode = RenderMode.WorldSpace);
            // Local helper: a UI Text under the gallery's world-space canvas, showing the given
            // text.
            Text Caption(string name, string text) => Ui(name, canvas.transform).Add<Text>(x => x.text = text);
            gallery.Add<UItextColorSlider>().Set("group", new List<uiTextProperty>
            {
                new uiTextProperty { text = new[] { Caption("Dawn", "Dawn") } },
                new uiTextProperty { text = new[] { Caption("Dusk", "Dusk") }, reversed = true },
            });

            // Sprite named gramophone at x = -5, y = -1.
            GameObject gramophone = SpriteObj("Gramophone", t, "gramophone", -5, -1).gameObject;
            gramophone.Add<AudioSource>();
            // The AudioSource and the clip are in place before the animation starts, so they are
            // set when the playClip event fires.
            gramophone.Add<animationCallScript>().Set("clip", Resources.Load<AudioClip>("Audio/Waltz"));
            // playClip is placed at 0.5 on the spin clip, whose length is 1, so it fires halfway
            // through.
            var spin = gramophone.Add<Animator>().SetClip("spin", 1f).AddEvent("spin", 0.5f, "playClip");
            spin.Play("spin");
        }

        static Animator Walker(string name, Transform parent, float x)
        {
            // Walkers stand at y = -1.02, the same height as MetalFloor.
            var walk = SpriteObj(name, parent, "npc", x, -1.02f).gameObject.Add<Animator>();
            // WalkSound is placed at times 0 and 0.5 of the walk clip, so each pass through the
            // clip calls it twice.
            walk.SetClip("walk", 0.8f, null, true).AddEvent("walk", 0f, "WalkSound").AddEvent("walk", 0.5f, "WalkSound");
            walk.Play("walk");
            return walk;
        }

        static GameObject Slider(string name, Transform parent)
        {
            GameObject go = SpriteObj(name, parent, name.ToLower(), 0, -1).gameObject;
            // Scaling x by 4 stretches the sprite and the box collider added next, so the trigger
            // covers x from -2 to 2 when the sprite is one unit wide.
            go.transform.localScale = new Vector3(4, 1, 1);
            go.Add<BoxCollider2D>(b => b.isTrigger = true);
            return go;
        }
    }
}
