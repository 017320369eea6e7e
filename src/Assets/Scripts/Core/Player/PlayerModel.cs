using System;
using UnityEngine;

namespace Assets.Scripts.Core.Player
{
    /// <summary>
    /// The model a player shows, with its weapon and animations.
    /// </summary>
    public class PlayerModel : MonoBehaviour
    {
        public void SetWeapon(Occupation occupation, int weaponId)
        {
            throw new NotImplementedException();
        }

        public void ResetAnimState()
        {
            throw new NotImplementedException();
        }

        public void SetAnimState(DarkAnimationState state, int param)
        {
            throw new NotImplementedException();
        }

        public void StopAnim()
        {
            throw new NotImplementedException();
        }
    }
}
