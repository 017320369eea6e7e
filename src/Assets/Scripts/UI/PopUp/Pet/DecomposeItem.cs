using System;
using Assets.Scripts.Core.Items;
using UnityEngine;

namespace Assets.Scripts.UI.PopUp.Pet
{
    /// <summary>
    /// One slot of the decompose form; a null item shows it empty.
    /// </summary>
    public class DecomposeItem : MonoBehaviour
    {
        public void Init(BaseItem item, DecomposeType type)
        {
            throw new NotImplementedException();
        }
    }
}
