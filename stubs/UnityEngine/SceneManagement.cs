/*
 * A plain stand-in for the Unity engine, not a rebuild of it: scenes are builders that the host
 * registers by name and build index; a load takes effect at the next frame (see Engine.Frame).
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<Scene> scenes = new List<Scene>();
        internal static Scene? pending;
        internal static Scene active;

        // Host side: the scene's builder creates the objects that the scene holds.
        public static void Register(string name, int buildIndex, Action build)
        {
            builders[name] = build;
            scenes.RemoveAll(s => s.name == name);
            scenes.Add(new Scene { name = name, buildIndex = buildIndex });
        }

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName) => Load(scenes.Where(s => s.name == sceneName), sceneName);

        public static void LoadScene(int sceneBuildIndex) => Load(scenes.Where(s => s.buildIndex == sceneBuildIndex), sceneBuildIndex.ToString());

        static void Load(IEnumerable<Scene> found, string scene)
        {
            if (found.Any())
                pending = found.First();
            else
                Debug.LogError("Scene '" + scene + "' couldn't be loaded because it has not been added to the build settings");
        }
    }
}
