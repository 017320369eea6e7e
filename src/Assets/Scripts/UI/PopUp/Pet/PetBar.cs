using System;
using Assets.Scripts.Core.Data;
using UnityEngine;

namespace Assets.Scripts.UI.PopUp.Pet
{
    /// <summary>
    /// One pet slot of the pet form.
    /// </summary>
    public class PetBar : MonoBehaviour
    {
        public void Init(PetData petData, int index)
        {
            throw new NotImplementedException();
        }
    }
}
