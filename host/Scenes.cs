using System;
using UnityEngine;

namespace Host
{
    /// <summary>The scenes of the build settings, as the game expects them.</summary>
    internal static class SceneTable
    {
        public const string Boot = "Boot";

        public static void AddAll()
        {
            UnityEngine.StandIn.Player.AddScene(Boot, BuildBoot);
            UnityEngine.StandIn.Player.AddScene("WorldMap", () => new GameObject("WorldMap").AddComponent<global::WorldMap.WorldMapSceneController>());
            UnityEngine.StandIn.Player.AddScene("Game", BuildGame);
            UnityEngine.StandIn.Player.AddScene("DressUp", () => new GameObject("DressUp").AddComponent<global::DressUp.DressUpSceneController>());
        }

        /// <summary>
        /// Scene 0. Every object exists before any Awake runs, so AppBootstrap.Init finds the camera and "UI Root".
        /// The camera and UI Root are roots because Init makes each persistent on its own. SceneManager lives on
        /// the bootstrap object, which Init makes persistent, since it runs ChangeScene across LoadLevel; it is
        /// added first so that its Awake (which sets SceneManager.Instance) runs before AppBootstrap's.
        /// The camera has no AudioListener: SoundManager adds one on "__persistent__".
        /// </summary>
        private static void BuildBoot()
        {
            var camera = new GameObject("Main Camera");
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0f, 1f, -10f);
            camera.AddComponent<Camera>();

            var uiRoot = new GameObject("UI Root");
            uiRoot.AddComponent<dfGUIManager>();
            uiRoot.AddComponent<dfInputManager>();

            var bootstrap = new GameObject("Bootstrap");
            bootstrap.AddComponent<global::Scenes.SceneManager>();
            bootstrap.AddComponent<global::App.AppBootstrap>();
        }

        private static void BuildGame()
        {
            new GameObject("Game").AddComponent<global::Game.GameSceneController>();
            var astar = new GameObject("A*").AddComponent<AstarPath>();
            // Covers the diner floor of the location configs (x -200..200, z -420..160) and the queue
            // and exit in front of it (to z 300): 24 x 38 nodes of 20 units.
            astar.gridGraph.center = new Vector3(0f, 0f, -60f);
            astar.gridGraph.width = 24;
            astar.gridGraph.depth = 38;
            astar.gridGraph.nodeSize = 20f;
        }
    }
}
