using System;
using UnityEngine;

namespace Assets.Scripts.UI.TitleBar
{
    /// <summary>
    /// Holder of a player's title bar; Update turns it to face the camera.
    /// </summary>
    public class TitleBarHub : MonoBehaviour
    {
        public void Update()
        {
            throw new NotImplementedException();
        }
    }
}
