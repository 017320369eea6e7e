using UnityEngine;

namespace Assets.Scripts.Core.Player
{
    /// <summary>
    /// The model a player shows, with its weapon and the animation it plays.
    /// </summary>
    public class PlayerModel : MonoBehaviour
    {
        private GameObject _weapon;

        public DarkAnimationState AnimState { get; private set; }

        public int AnimParam { get; private set; }

        /// <summary>
        /// False once StopAnim has frozen the animation.
        /// </summary>
        public bool IsPlaying { get; private set; }

        /// <summary>
        /// Swaps the weapon for the one loaded from Resources "Weapon/&lt;occupation&gt;/&lt;id&gt;".
        /// </summary>
        public void SetWeapon(Occupation occupation, int weaponId)
        {
            if (_weapon != null)
            {
                Destroy(_weapon);
            }
            _weapon = Instantiate(Resources.Load<GameObject>("Weapon/" + occupation + "/" + weaponId), transform);
        }

        public void ResetAnimState()
        {
            SetAnimState(DarkAnimationState.Idle, 0);
        }

        public void SetAnimState(DarkAnimationState state, int param)
        {
            AnimState = state;
            AnimParam = param;
            IsPlaying = true;
        }

        public void StopAnim()
        {
            IsPlaying = false;
        }
    }
}
