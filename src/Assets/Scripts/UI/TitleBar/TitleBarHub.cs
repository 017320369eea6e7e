using UnityEngine;

namespace Assets.Scripts.UI.TitleBar
{
    /// <summary>
    /// Holder of a player's title bar; Update turns it to face the main camera, if there is one.
    /// </summary>
    public class TitleBarHub : MonoBehaviour
    {
        public void Update()
        {
            Camera camera = Camera.main;
            if (camera != null)
            {
                transform.localRotation = camera.transform.localRotation;
            }
        }
    }
}
