// Stand-in for the Unity engine: AsyncOperation and SceneManager. Scenes are the builders the host
// registers with EngineHost.RegisterScene; an asked-for load completes in the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static readonly List<KeyValuePair<int, AsyncOperation>> pending = new List<KeyValuePair<int, AsyncOperation>>();

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var op = new AsyncOperation();
            pending.Add(new KeyValuePair<int, AsyncOperation>(sceneBuildIndex, op));
            return op;
        }

        internal static void RunPendingLoads()
        {
            KeyValuePair<int, AsyncOperation>[] loads = pending.ToArray();
            pending.Clear();
            foreach (KeyValuePair<int, AsyncOperation> load in loads)
            {
                EngineHost.LoadScene(load.Key);
                load.Value.isDone = true;
            }
        }

        internal static void Clear()
        {
            pending.Clear();
        }
    }
}
