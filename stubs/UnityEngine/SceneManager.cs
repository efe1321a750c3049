// Stand-in for the Unity engine's SceneManager, Scene and AsyncOperation (UnityEngine, UnityEngine.SceneManagement), written for this project from its callers.
// A scene is built by the host's builder (Host.SceneBuilders) on a later frame.

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal bool isDoneValue;
        public float progress;

        public virtual bool isDone
        {
            get { return isDoneValue; }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return Host.RequestScene(sceneName);
        }

        public static void LoadScene(string sceneName)
        {
            AsyncOperation op = Host.RequestScene(sceneName);
            if (op != null)
            {
                op.progress = 0.9f;
            }
        }
    }
}
