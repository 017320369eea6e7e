using Assets.Scripts.Core.Combat;
using Assets.Scripts.Core.Data;
using Assets.Scripts.Core.Pools;
using Assets.Scripts.General;
using Assets.Scripts.UI.ModelStage;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.UserInFo
{
    /// <summary>
    /// Wing tab of the player inspect form: the role's wing on its model, the wing's order and
    /// what it adds; empty for a role without a wing.
    /// </summary>
    public class UserWing : MonoBehaviour
    {
        [SerializeField]
        private Text _wingText;

        public void ShowWing(RoleData roleData)
        {
            gameObject.SetActive(true);
            int wingId = roleData.GetWingId();
            ModelMaker maker = MonoBehaviourSingleton<ModelMaker>.Instance;
            maker.ShowModel(roleData.RoleOccupation);
            maker.ShowWing(wingId);
            _wingText.text = string.Empty;
            if (wingId > 0)
            {
                ForgeWingConfig config = ForgeWingConfig.Get(wingId);
                CombatAttribute attribute = SingletonObject<CombatAttributePool>.Instance.GetCombatAttribute();
                attribute.ResetValue(config.Hp, config.Atk, config.Def, 0, 0, 0, 0);
                _wingText.text = string.Format(GameConst.StringOrder, wingId) + " " + attribute.GetChangeAttributeString();
                attribute.Recycle();
            }
        }

        public void CloseUserWing()
        {
            MonoBehaviourSingleton<ModelMaker>.Instance.DestroyWing();
            gameObject.SetActive(false);
        }
    }
}
