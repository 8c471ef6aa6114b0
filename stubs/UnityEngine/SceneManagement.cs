// Stand-in for Unity's SceneManager: loads and unloads take effect at the end of the frame,
// in the order asked. A scene is what the host's builder for that name makes; a name with
// no builder is logged and loads nothing. Unloading destroys the scene's objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal int handle;
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static List<Scene> loaded = new List<Scene>();
        static List<(string name, int handle, LoadSceneMode? load)> requests = new List<(string, int, LoadSceneMode?)>();
        static int lastHandle;

        public static int sceneCount { get { return loaded.Count; } }
        public static Scene GetSceneAt(int index) { return loaded[index]; }
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { requests.Add((sceneName, 0, mode)); }
        /// <summary>
        /// Unity's UnloadSceneAsync returns an AsyncOperation to track the unload; these return
        /// nothing, and the unload waits for Apply like loads do.
        /// </summary>
        public static void UnloadSceneAsync(string sceneName) { requests.Add((sceneName, 0, null)); }
        public static void UnloadSceneAsync(Scene scene) { requests.Add((scene.name, scene.handle, null)); }

        internal static void Reset()
        {
            loaded.Clear(); requests.Clear();
        }

        internal static void Apply()
        {
            while (requests.Count > 0)
            {
                var r = requests[0];
                requests.RemoveAt(0);
                if (r.load == null)
                {
                    Scene scene = loaded.FirstOrDefault(s => r.handle == 0 ? s.name == r.name : s.handle == r.handle);
                    if (scene.handle == 0) Debug.Log("scene " + r.name + " is not loaded");
                    else Unload(scene);
                    continue;
                }
                if (!Engine.builders.TryGetValue(r.name, out Action build))
                {
                    Debug.Log("scene " + r.name + " is not in this build: nothing loaded");
                    continue;
                }
                if (r.load == LoadSceneMode.Single) foreach (Scene s in loaded.ToArray()) Unload(s);
                Scene next = new Scene { handle = ++lastHandle, name = r.name };
                loaded.Add(next);
                Engine.buildingScene = next.handle;
                try { build(); }
                finally { Engine.buildingScene = 0; }
                foreach (GameObject root in Roots(next.handle)) Engine.Activate(root);
            }
        }

        static GameObject[] Roots(int handle)
        {
            return Engine.objects.Where(g => !g.destroyed && g.transform.parent == null && g.sceneHandle == handle).ToArray();
        }

        static void Unload(Scene scene)
        {
            foreach (GameObject root in Roots(scene.handle)) Engine.DestroyNow(root);
            loaded.Remove(scene);
        }
    }
}
