/*
 * Shows one equipment entry in the change-equipment form. Init borrows a pooled item icon under
 * EquipIconParent, fills the name, grade and attribute texts, and toggles two object groups by
 * whether the piece is worn. Equip hands the piece to the UIChangeEquipForm that Awake finds among
 * the parents, and RecycleItemIcon gives the icon back to the pool.
 */
using Assets.Scripts.Audio;
using Assets.Scripts.Core.Items;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.General;
using Assets.Scripts.UI.PopUp;
using Assets.Scripts.UI.Tips;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Customs
{
    public class EquipmentBar : MonoBehaviour
    {
        [SerializeField]
        protected Transform EquipIconParent;

        public Image ArrowImage;
        public GameObject[] EquipGameObjects;
        public GameObject[] EquipedGameObjects;
        public Text EquipNameText;
        public Text EquipGradeText;
        public Text MainAttributeText;
        public Text DeputyAttributeText;

        private DisplayRewardItemIcon _equipmentIcon;
        private Equipment _equipment;
        private UIChangeEquipForm _changeEquipForm;
        void Awake()
        {
            _changeEquipForm = GetComponentInParent<UIChangeEquipForm>();
        }

        public void Init(Equipment equipment, bool isEquiped = false, bool isBetter = false)
        {
            // The shared TipControl flag is raised on every Init.
            TipControl.ISEQUIPCHANGE = true;

            _equipment = equipment;
            // The pooled icon is fetched once and reused by later Init calls until RecycleItemIcon
            // returns it.
            if (_equipmentIcon == null)
            {
                _equipmentIcon = MonoBehaviourSingleton<PoolHandler>.Instance.GetDisplayItemIcon(EquipIconParent);
            }

            _equipmentIcon.Init(_equipment, ItemIconOption.ShowNameEnableTouch);

            for (int i = 0; i < EquipGameObjects.Length; i++)
            {
                EquipGameObjects[i].SetActive(!isEquiped);
            }
            for (int i = 0; i < EquipedGameObjects.Length; i++)
            {
                EquipedGameObjects[i].SetActive(isEquiped);
            }

            // For a worn piece the arrow is left as it was; otherwise a better piece turns it
            // green and rotates it 180 degrees about z, and a worse one is white and unrotated.
            if (!isEquiped)
            {
                ArrowImage.color = (isBetter) ? Color.green : Color.white;
                ArrowImage.transform.localEulerAngles = isBetter ? GameConst.Vector3Forward * 180 : GameConst.Vector3Zero;
            }


            EquipNameText.text = equipment.ItemName;
            EquipGradeText.text = equipment.GetEquipGradeOnForm().ToString();
            MainAttributeText.text = equipment.GetMainAttribute();
            DeputyAttributeText.text = equipment.GetDeputyAttribute();
        }

        public void Equip()
        {
            MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(SoundList.Click);
            // Needs a UIChangeEquipForm above this bar, since Awake's lookup otherwise leaves the
            // field null.
            _changeEquipForm.ChangeEquip(_equipment);
        }

        public void RecycleItemIcon()
        {
            if (_equipmentIcon)
            {
                MonoBehaviourSingleton<PoolHandler>.Instance.RecycleItemIcon(_equipmentIcon);
                _equipmentIcon = null;
            }
        }
    }
}
