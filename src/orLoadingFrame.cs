using UnityEngine;
using UnityEngine.SceneManagement;

namespace Origin
{
    /// <summary>
    /// Loading-scene frame: once the scene has started, loads the level that the switch-level
    /// executers stored with orGlobalData.SetNextLevelName.
    /// </summary>
    [AddComponentMenu("O/FrameWork/Loading Frame")]
    public class orLoadingFrame : MonoBehaviour
    {
        void Start()
        {
            SceneManager.LoadScene(orGlobalData.GetNextLevelName());
        }
    }
}
