using System;
using Assets.Scripts.Core.Items;
using Assets.Scripts.UI.Base;

namespace Assets.Scripts.UI.PopUp
{
    /// <summary>
    /// Popup that lists equipment to put on the current role.
    /// </summary>
    public class UIChangeEquipForm : BaseForm
    {
        public void ChangeEquip(Equipment equipment)
        {
            throw new NotImplementedException();
        }
    }
}
