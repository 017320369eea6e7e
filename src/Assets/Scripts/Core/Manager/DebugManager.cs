/*
 * A MonoBehaviour whose Update and OnGUI bodies are empty, so attaching it adds no behaviour.
 */
using Assets.Scripts.Core.Combat;
using Assets.Scripts.UI;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Core.Manager
{
    /// <summary>
    /// 调试用主控制器
    /// </summary>
    public class DebugManager : MonoBehaviour
    {
        void Update()
        {
        }

        public void OnGUI()
        {
        }
    }
}
