// Stand-in for Unity's scene loading (UnityEngine.SceneManagement): requests are recorded.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement;

public static class SceneManager
{
    /// <summary>Stand-in only: the build indexes asked for, in order.</summary>
    public static readonly List<int> LoadRequests = new List<int>();

    public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
    {
        LoadRequests.Add(sceneBuildIndex);
        return new AsyncOperation();
    }
}
