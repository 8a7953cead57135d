/*
 * Checks sound in SoundRoom. The first test runs a script and reads the FMOD lines the game
 * prints. The others share one in-game session and read AudioSource, Text and component values
 * after moving the player. The xunit collection "InGame" keeps tests that share that session from
 * running in parallel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    [Collection("InGame")]
    public class SoundTests
    {
        [Fact]
        public void SoundCommandsEmittersAndWalkersSayWhatTheyPlay()
        {
            // Master volumes of 0.3 and 0.6 are saved first so the startup bus lines can be
            // checked; the AMBN bus gets the music value too.
            string data = InGame.DataWith(d => { d.masterSoundVolume = 0.3f; d.masterMusicVolume = 0.6f; });
            string output = GameRun.Run("wait 5; press Space; wait 60; message PlayMusic; message PlayMusic; message StopMusic; "
                + "message PlayWind; call FMODSounds.AmbienceSetPaused True; message PlayChime; message StopChime; "
                + "message TurnOnRadio; call Bell.PlaySound; call Clapper.PlaySound; wait 30", "SoundRoom", data);
            string[] expected =
            {
                "FMOD bus bus:/SFX volume 0.3", "FMOD bus bus:/MUSIC volume 0.6", "FMOD bus bus:/AMBN volume 0.6",
                "FMOD start event:/BGM/SoundRoom", "FMOD stop event:/BGM/SoundRoom (ALLOWFADEOUT)", "FMOD start event:/BGM/Piano",
                "FMOD stop event:/BGM/Piano (ALLOWFADEOUT)", "FMOD stop event:/AMBN/SoundRoom (ALLOWFADEOUT)", "FMOD start event:/AMBN/Wind",
                "FMOD pause event:/AMBN/Wind", "FMOD start event:/SFX/Chime", "FMOD stop event:/SFX/Chime (IMMEDIATE)",
                "FMOD start event:/SFX/RadioSong", "FMOD start event:/SFX/Bell",
            };
            // Each search starts at the previous match's index, so the expected lines must appear
            // in list order.
            int at = 0;
            foreach (string line in expected)
            {
                at = output.IndexOf(line, at, StringComparison.Ordinal);
                Assert.True(at >= 0, line + " missing or out of order:\n" + output);
            }
            // Splitting on the line gives exactly two pieces only when it occurs once, so the
            // second PlayMusic message starts Piano no second time.
            Assert.Equal(2, output.Split("FMOD start event:/BGM/Piano").Length);
            Assert.Contains("FMOD start event:/SFX/NPCStep", output);
            // The stroller walks on metal, so its steps carry that surface.
            Assert.Contains("FMOD start event:/SFX/Footstep Surface=3 OnRun=0", output);
            // Any "not found" text, such as from a missing event or object, fails the test.
            Assert.DoesNotContain("not found", output);
        }

        [Fact]
        public void SlidersFollowThePlayerAcrossTheirSpriteAndTheGramophonePlaysItsClip()
        {
            // Entering the scene starts the gramophone, which must already be playing its clip.
            InGame.Enter("SoundRoom");
            AudioSource gramophone = InGame.Get<AudioSource>("Gramophone");
            Assert.Equal("Waltz", gramophone.clip.name);
            Assert.True(gramophone.isPlaying);

            InGame.Run("hold RightArrow 20; wait 10");
            // Maps x from -2..2 onto 0..1; for example x=1 gives 0.75, so HallMusic is 0.6,
            // HallEcho 0.25, Dawn alpha 0.75 and Dusk 0.25.
            float x = InGame.PlayerX, across = (x + 2) / 4;
            // The 20-frame walk must leave the player inside the sliders' span.
            Assert.InRange(x, 0.3f, 1.5f);
            Assert.Equal(across * 0.8f, InGame.Get<AudioSource>("HallMusic").volume, 3);
            Assert.Equal(1 - across, InGame.Get<AudioSource>("HallEcho").volume, 3);
            Assert.Equal(across, InGame.Get<Text>("Dawn").color.a, 3);
            Assert.Equal(1 - across, InGame.Get<Text>("Dusk").color.a, 3);
        }

        [Fact]
        public void DistanceModifierNearerIsStrongerOrWeakerByItsSetting()
        {
            InGame.Enter("SoundRoom");
            var speaker = InGame.Get<FmodParameterVolumeModifierFromDistance>("Speaker");
            var echo = InGame.Get<FmodParameterVolumeModifierFromDistance>("Echo");
            float x = InGame.PlayerX;
            // Full strength within 1 of x=3, falling to zero at 5 away; for example x=0 gives 1 -
            // (3 - 1)/4 = 0.5.
            Assert.Equal(1 - Mathf.Clamp((Math.Abs(3 - x) - 1) / 4, 0, 1), speaker.GetVolumeModifier(), 3);
            // This modifier grows with distance from -2 over 8; for example x=0 gives 0.25.
            Assert.Equal(Math.Abs(-2 - x) / 8, echo.GetVolumeModifier(), 3);
            float before = speaker.GetVolumeModifier(), echoBefore = echo.GetVolumeModifier();

            InGame.Run("hold RightArrow 20; wait 10");
            // Walking right brings the player nearer the speaker and farther from -2, so both
            // values rise.
            Assert.True(speaker.GetVolumeModifier() > before && echo.GetVolumeModifier() > echoBefore);
            FMODSounds.Instance.bgmVolumeParameter.getValue(out float volume);
            // The BGM volume parameter holds the mean of the two modifiers.
            Assert.Equal((speaker.GetVolumeModifier() + echo.GetVolumeModifier()) / 2, volume, 3);
        }

        [Fact]
        public void FadingAudioSourceFadesOutSwapsTheClipAndFadesIn()
        {
            InGame.Enter("SoundRoom");
            var jukebox = InGame.Get<FadingAudioSource>("Jukebox");
            // Still silent, so the first fade swaps at once and fades in.
            InGame.Run("call Jukebox.Fade Audio/Storm 1 True; wait 15");
            // The clip was already swapped, and the volume is about halfway up a one-second fade.
            Assert.Equal("Storm", jukebox.Clip.name);
            Assert.InRange(jukebox.Volume, 0.4f, 0.6f);
            InGame.Run("wait 30");
            float full = jukebox.Volume;
            Assert.InRange(full, 1f, 1.04f);

            // Fading to a different clip fades the old one out first, so Storm is still playing
            // halfway through.
            InGame.Run("call Jukebox.Fade Audio/Calm 0.5 False; wait 15");
            Assert.Equal("Storm", jukebox.Clip.name);
            Assert.InRange(jukebox.Volume, 0.4f, 0.6f);
            InGame.Run("wait 20");
            // After the swap the clip is Calm, not looping since the flag was False, and fading
            // back in toward 0.5.
            Assert.Equal("Calm", jukebox.Clip.name);
            Assert.False(jukebox.Loop);
            Assert.True(jukebox.IsPlaying);
            Assert.InRange(jukebox.Volume, 0.05f, 0.4f);
            InGame.Run("wait 30");
            float settled = jukebox.Volume;
            Assert.InRange(settled, 0.5f, 0.54f);
            InGame.Run("wait 10");
            // No change over 10 more frames shows the fade has finished.
            Assert.Equal(settled, jukebox.Volume);
        }
    }
}
