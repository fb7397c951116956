// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes are built by the builders
// registered with StandIn.Engine.RegisterScene. Plain, headless; see README.
using System.Collections.Generic;
using StandIn;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal SceneData data;

        internal Scene(SceneData data) { this.data = data; }

        public string name => data?.name;
        public bool isLoaded => data != null && data.isLoaded;

        /// <summary>The root objects of the scene, in creation order.</summary>
        public GameObject[] GetRootGameObjects()
        {
            var roots = new List<GameObject>();
            if (data == null) return roots.ToArray();
            foreach (GameObject go in Lifecycle.objects)
                if (!go.destroyed && (object)go.m_Transform.m_Parent == null && go.sceneData == data) roots.Add(go);
            return roots.ToArray();
        }

        public static bool operator ==(Scene lhs, Scene rhs) => lhs.data == rhs.data;
        public static bool operator !=(Scene lhs, Scene rhs) => lhs.data != rhs.data;
        public override bool Equals(object other) => other is Scene s && s.data == data;
        public override int GetHashCode() => data?.handle ?? 0;
    }

    public class SceneManager
    {
        public static Scene GetActiveScene() => new Scene(Engine.activeScene);

        public static Scene GetSceneByName(string name)
        {
            foreach (SceneData s in Engine.scenes)
                if (s.name == name) return new Scene(s);
            return new Scene(null);
        }

        public static bool SetActiveScene(Scene scene)
        {
            if (scene.data == null || !scene.data.isLoaded) return false;
            Engine.activeScene = scene.data;
            return true;
        }

        /// <summary>Single mode; as in Unity the load happens at the start of the next frame.</summary>
        public static void LoadScene(string sceneName) => Engine.LoadSceneLater(sceneName, 0);

        /// <summary>Single mode: reports progress over a few frames, then loads and is done.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.LoadSceneLater(sceneName);
    }
}
