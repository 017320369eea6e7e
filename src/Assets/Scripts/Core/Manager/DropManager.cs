using System;
using Assets.Scripts.General;
using UnityEngine;

namespace Assets.Scripts.Core.Manager
{
    /// <summary>
    /// Hands out and takes back the dropped items shown in a level.
    /// </summary>
    public class DropManager : MonoBehaviourSingleton<DropManager>
    {
        public void RecycleDropItem(Transform item)
        {
            throw new NotImplementedException();
        }
    }
}
