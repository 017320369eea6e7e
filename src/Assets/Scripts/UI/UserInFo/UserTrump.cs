/*
 * Lists the trumps that an inspected role has active and what they add. InitSummary hides every
 * row, then walks the player's active treasures and skips any whose config class belongs to
 * another occupation. It fills rows in order and clones the template only when all existing rows
 * are taken. Init hides the template, which is never filled itself.
 */
using System.Collections.Generic;
using Assets.Scripts.Core.Data;
using Assets.Scripts.Core.Player;
using Assets.Scripts.General;
using Assets.Scripts.UI.ModelStage;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.UserInFo
{
    /// <summary>
    /// Trump tab of the player inspect form: a row per trump of the role with its stars, and what
    /// they add together. Rows are made from a template and reused.
    /// </summary>
    public class UserTrump : MonoBehaviour
    {
        [SerializeField]
        private Text _trumpItem;
        [SerializeField]
        private Text _summaryText;

        private readonly List<Text> _items = new List<Text>();

        public void Init()
        {
            _trumpItem.gameObject.SetActive(false);
        }

        public void Recycle()
        {
            // Rows are only hidden, not destroyed, so later calls reuse them.
            foreach (Text item in _items)
            {
                item.gameObject.SetActive(false);
            }
        }

        public void InitSummary(RoleData roleData)
        {
            gameObject.SetActive(true);
            MonoBehaviourSingleton<ModelMaker>.Instance.ShowModel(roleData.RoleOccupation);
            Recycle();
            int count = 0;
            foreach (KeyValuePair<int, ObscuredInt> trump in roleData.GetBasePlayerData().AllActiveTreasure)
            {
                TrumpConfig config = TrumpConfig.Get(trump.Key);
                if ((Occupation)config.Class != roleData.RoleOccupation)
                {
                    continue;
                }
                // count grows by one per row, so it equals _items.Count exactly when every row is
                // taken; with 2 rows and 3 matching trumps, the third trump clones a new row.
                if (count == _items.Count)
                {
                    _items.Add(Instantiate(_trumpItem, _trumpItem.transform.parent));
                }
                // The value is the star count, so 3 gives three stars.
                _items[count].text = config.Name + " " + new string('★', trump.Value);
                _items[count++].gameObject.SetActive(true);
            }
            // The summary comes from the role's combined trump attribute, not from the rows
            // listed.
            _summaryText.text = roleData.SuperTreasureAttribute.GetChangeAttributeString();
        }
    }
}
