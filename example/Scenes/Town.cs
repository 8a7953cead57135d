/*
 * Builds the Town, Hill, Cellar and GuardSpace scenes in code, one [Scene] method each, from a
 * root object, a map with its bounds and FMOD music and ambience paths, an optional sky and a
 * Flowchart. Town passes its single Flowchart to Navigator and NPCs, which add their blocks to it,
 * and then to the random event manager. Blocks are named by message strings and mostly hold one
 * command. Scene moves are blocks named Go plus the scene, so Town gets GoHill and GoCellar, and
 * Hill gets GoCellar.
 */
using System.Collections.Generic;
using com.alvaren.asftu;
using Fungus;
using NodeEditorFramework.Standard;
using UnityEngine;
using UnityEngine.SceneManagement;
using static Example.Build;

namespace Example
{
    /// <summary>The Town with its weather, cat navigator, NPCs and random events; the Hill with a
    /// sky of its own, the Cellar without weather, and the inner space of the guard.</summary>
    public static class TownScenes
    {
        /// <summary>
        /// Adds a block with the message passed as both AddBlock arguments, puts one command of
        /// type T in it and returns that command so the caller can chain its Set calls.
        /// </summary>
        static T Cmd<T>(Flowchart flowchart, string message) where T : Command
            => flowchart.AddBlock(message, message).AddCommand<T>();

        static void Sfx(Block block, string sound)
        {
            var play = block.AddCommand<FungusFMODPlay>();
            // The event path is event:/SFX/ plus the sound, so Sfx(block, "GuardHello") plays
            // event:/SFX/GuardHello.
            play.eventAudio = "event:/SFX/" + sound;
            play.typeFMOD = FungusFMODPlay.tipe.SFX;
        }

        /// <summary>
        /// MoveTo(f, "Hill") makes block GoHill, which loads Hill with moveToPosition (0, -1.02),
        /// the same y that Npc gives its sprites.
        /// </summary>
        static void MoveTo(Flowchart flowchart, string scene)
            => Cmd<MoveSceneFungus>(flowchart, "Go" + scene).sceneLoadSetting = new SceneLoad.SceneLoadSetting { sceneName = scene, moveToPosition = new Vector2(0, -1.02f) };

        static void Sky(Transform parent, params string[] own)
        {
            // The optional names fill the normal, rain and heavy rain skies in that order, so
            // Hill's two names leave its heavy rain sky unset and Town's call with none sets no
            // custom sky.
            var sky = SpriteObj("Sky", parent, null, 0, 0.5f).gameObject.Add<SkyBackground>();
            if (own.Length > 0) sky.customSkyNormal = Art(own[0]);
            if (own.Length > 1) sky.customSkyRainNormal = Art(own[1]);
            if (own.Length > 2) sky.customSkyRainHeavy = Art(own[2]);
        }

        static RoomReference Room(string room) => new RoomReference { room = room };

        [Scene("Town")]
        static void Town()
        {
            GameObject root = GameScenes.Root("TownRoot");
            GameScenes.Map("Town", -6, 6, "event:/BGM/Town", "event:/AMBN/Town").transform.SetParent(root.transform);
            Sky(root.transform);
            var flowchart = Obj("Flowchart", root.transform).Add<Flowchart>();

            for (int level = 0; level < 3; level++)
            {
                // Gives Weather0, Weather1 and Weather2, each setting its own level with
                // updateImmediately true.
                Cmd<SetWeatherLevel>(flowchart, "Weather" + level).Set("level", level).Set("updateImmediately", true);
            }
            Cmd<SetWeatherManager>(flowchart, "WeatherOff").Set("active", false);
            Cmd<SetWeatherManager>(flowchart, "WeatherOn").Set("active", true);
            MoveTo(flowchart, "Hill");
            MoveTo(flowchart, "Cellar");

            Navigator(root.transform, flowchart);
            NPCs(root.transform, flowchart);

            var events = Obj("RandomEvents", root.transform).Add<SceneRandomEventManager>(m =>
            {
                m.flowchart = flowchart;
                m.eventList = new List<string> { "EventKite", "EventDog", "EventBell" };
            });
            // Each event name also gets a block of that name playing the same-named sound, e.g.
            // block EventBell plays event:/SFX/EventBell.
            foreach (string name in events.eventList) Sfx(flowchart.AddBlock(name), name);
            Cmd<SetReadyToCallNextRandomEvent>(flowchart, "NextEvent").randomEventManager = events;
        }

        static void Navigator(Transform root, Flowchart flowchart)
        {
            foreach (string room in new[] { "BaseCamp", "Classroom", "Yard", "Library" })
            {
                // For Yard this makes InYard, which sets the current room, and ToYard, which sets
                // the target room.
                Cmd<SetCurrentRoom>(flowchart, "In" + room).Set("roomRef", Room(room));
                Cmd<SetTargetRoom>(flowchart, "To" + room).Set("roomRef", Room(room));
            }
            foreach (var gate in new[] { "Library/toClassroom", "BaseCamp/toYard" })
            {
                // Each entry is room/gate, so Library/toClassroom gives BlockLibrarytoClassroom
                // with block true and OpenLibrarytoClassroom with block false.
                string[] g = gate.Split('/');
                foreach (bool block in new[] { true, false })
                {
                    Cmd<SetGateBlock>(flowchart, (block ? "Block" : "Open") + g[0] + g[1])
                        .Set("gateReference", new GateReference { room = g[0], gate = g[1] }).Set("block", block);
                }
            }
            flowchart.AddBlock("OpenGates", "OpenGates").AddCommand<ResetBlockedGates>();
            // CatAtPlayer spawns the navigator at the player's position, and CatAtWell spawns it
            // at the fixed point (-3, -1, 0).
            Cmd<SpawnNavigator>(flowchart, "CatAtPlayer").Set("atPlayerPos", true);
            Cmd<SpawnNavigator>(flowchart, "CatAtWell").Set("position", new Vector3(-3, -1, 0));

            Obj("MapReader", root).Add<MapReader>(m =>
            {
                // The canvas comes from its resource path, and both rooms are looked up through
                // MapNodeCanvas.GetRoom, from Yard to Classroom.
                m.map = Resources.Load<MapNodeCanvas>(MapNodeCanvas.RESOURCE_PATH);
                m.startRoom = MapNodeCanvas.GetRoom(Room("Yard"));
                m.targetRoom = MapNodeCanvas.GetRoom(Room("Classroom"));
            });
        }

        static GameObject Npc(string name, Transform parent, float x)
        {
            // The sprite name is the lower-cased object name, so Guard uses guard, and every NPC
            // gets a 1.5 by 1 box collider.
            GameObject npc = SpriteObj(name, parent, name.ToLowerInvariant(), x, -1.02f).gameObject;
            npc.Add<BoxCollider2D>(b => b.size = new Vector2(1.5f, 1f));
            return npc;
        }

        static void NPCs(Transform root, Flowchart flowchart)
        {
            GameObject guard = Npc("Guard", root, 0.5f);
            guard.Add<Animator>().SetClip("walk", 0.8f, null, true).SetClip("idle", 1f, null, true);
            var patrol = guard.Add<NPCController>(n =>
            {
                // Patrol points -0.5 and 1.5 are flagged as relative, and the spacedive flower
                // sits at (0, 0.8).
                n.Set("waitDelay", 1f).Set("patrollingPos", new[] { -0.5f, 1.5f }).Set("patrolingPosIsRelative", true).Set("isPatrolling", true);
                n.spacediveFlower.position = new Vector2(0, 0.8f);
            });
            guard.Add<InteractableObject_OpenInteractionMenu>(i =>
            {
                i.Set("fungusMessage", "Guard");
                i.spriteRenderer = guard.GetComponent<SpriteRenderer>();
                i.interactionOptionList = new List<InteractionOptionType> { InteractionOptionType.Talk, InteractionOptionType.SpaceDive };
            });
            Sfx(flowchart.AddBlock("Guard_Talk", "Guard_Talk"), "GuardHello");
            // Shows the guard's flower, then starts a spacedive into GuardSpace, the scene built
            // below.
            var dive = flowchart.AddBlock("Guard_SpaceDive", "Guard_SpaceDive");
            dive.AddCommand<SetNPCSpacediveFlowerVisibility>().Set("npc", patrol).Set("visible", true);
            dive.AddCommand<StartSpacedive>().Set("targetNPC", patrol).Set("targetScene", "GuardSpace");

            // Wanderer and Watcher get no Animator and no interaction menu, only the behaviour
            // added here.
            Npc("Wanderer", root, -3).Add<NPCConfused>().Set("delay", 0.45f);
            Npc("Watcher", root, 4.5f).Add<NPCLookAtPlayer>();
        }

        [Scene("GuardSpace")]
        static void GuardSpace()
        {
            // A single sprite at the origin, with no root, map or Flowchart.
            SpriteObj("GuardSpaceSky", null, "innerSpace", 0, 0);
        }

        [Scene("Hill")]
        static void Hill()
        {
            GameObject root = GameScenes.Root("HillRoot");
            GameScenes.Map("Hill", -4, 4, "event:/BGM/Hill", "event:/AMBN/Hill").transform.SetParent(root.transform);
            Sky(root.transform, "hillSky", "hillSkyRain");
            MoveTo(Obj("Flowchart", root.transform).Add<Flowchart>(), "Cellar");
        }

        [Scene("Cellar")]
        static void Cellar()
        {
            GameObject root = GameScenes.Root("CellarRoot");
            // The ambience path is empty and the two flags are true and false, unlike the other
            // maps, and no sky or Flowchart is made.
            GameScenes.Map("Cellar", -2, 2, "event:/BGM/Cellar", "", true, false).transform.SetParent(root.transform);
        }
    }
}
