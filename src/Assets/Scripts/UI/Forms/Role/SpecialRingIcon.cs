using System;
using Assets.Scripts.Core.Items;
using UnityEngine;

namespace Assets.Scripts.UI.Forms.Role
{
    /// <summary>
    /// Icon of one special ring.
    /// </summary>
    public class SpecialRingIcon : MonoBehaviour
    {
        public void Init(Equipment ring)
        {
            throw new NotImplementedException();
        }
    }
}
