using Assets.Scripts.Core.Data;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.General;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.PopUp.Pet
{
    /// <summary>
    /// One pet slot of the pet form.
    /// </summary>
    public class PetBar : MonoBehaviour
    {
        [SerializeField]
        private Text _name;
        [SerializeField]
        private Text _level;
        [SerializeField]
        private GameObject _lock;
        [SerializeField]
        private GameObject _redDot;

        /// <summary>
        /// Shows the pet's name, its level when open, the lock until it is open and a red dot when
        /// it can be opened or strengthened; the form's background of the slot follows the state.
        /// </summary>
        public void Init(PetData petData, int index)
        {
            bool open = petData.PetState == PetState.Open;
            _name.text = petData.Config.Name;
            _level.text = open ? petData.PetLevel + GameConst.StringLevel : string.Empty;
            _lock.SetActive(!open);
            _redDot.SetActive(petData.PetState == PetState.Ready || MonoBehaviourSingleton<DataManager>.Instance.PlayerData.CanPetIntensity(petData.Config.Id));
            GetComponentInParent<UIPetForm>().RefreshPetBg(index, open);
        }
    }
}
