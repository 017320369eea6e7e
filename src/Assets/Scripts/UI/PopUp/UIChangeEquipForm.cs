/*
 * Shows the equipment passed on show, one bar each, and marks the piece the current slot wears.
 * After ChangeEquip the bars are redrawn from the same list. Hiding the form gives back every
 * bar's item icon.
 */
using Assets.Scripts.Core.Items;
using Assets.Scripts.UI.Base;
using Assets.Scripts.UI.Customs;
using UnityEngine;

namespace Assets.Scripts.UI.PopUp
{
    /// <summary>
    /// Popup that lists equipment to put on the current role, one EquipmentBar each.
    /// </summary>
    public class UIChangeEquipForm : BaseForm
    {
        [SerializeField]
        private EquipmentBar[] _equipmentBars;

        /// <summary>
        /// Kept from OnFormShow so that ChangeEquip can redraw the same list; each entry must be an
        /// Equipment, or the cast in Refresh throws.
        /// </summary>
        private object[] _equipments;

        /// <summary>
        /// param: the Equipment to choose from; bars beyond them are hidden.
        /// </summary>
        public override void OnFormShow(params object[] param)
        {
            base.OnFormShow(param);
            _equipments = param;
            Refresh();
        }

        public override void OnFormHide()
        {
            base.OnFormHide();
            for (int i = 0; i < _equipmentBars.Length; i++)
            {
                // Every bar recycles its icon, the hidden ones too.
                _equipmentBars[i].RecycleItemIcon();
            }
        }

        public void ChangeEquip(Equipment equipment)
        {
            Equipment.GetCurrentSlot().Equip(equipment);
            // Redrawing moves the worn mark to the new piece, because each bar compares itself
            // with WornEquipment again.
            Refresh();
        }

        private void Refresh()
        {
            for (int i = 0; i < _equipmentBars.Length; i++)
            {
                // With 5 bars and 3 pieces, bars 0 to 2 show and bars 3 and 4 are hidden.
                _equipmentBars[i].gameObject.SetActive(i < _equipments.Length);
                if (i < _equipments.Length)
                {
                    Equipment equipment = (Equipment)_equipments[i];
                    _equipmentBars[i].Init(equipment, equipment == Equipment.GetCurrentSlot().WornEquipment, equipment.IsRedDotActive());
                }
            }
        }
    }
}
