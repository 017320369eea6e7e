using System;
using UnityEngine;

namespace Assets.Scripts.UI.UIControl
{
    /// <summary>
    /// List of the player's buffs.
    /// </summary>
    public class PlayerBuffInfo : MonoBehaviour
    {
        public void HideAllBuff()
        {
            throw new NotImplementedException();
        }

        public void RefreshBuff(int itemIcon, int time, string skillName)
        {
            throw new NotImplementedException();
        }
    }
}
