using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core.Combat;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Player;
using Assets.Scripts.Core.Pools;
using Assets.Scripts.General;

namespace Assets.Scripts.Core.Items
{
    /// <summary>
    /// An item that a role can wear.
    /// </summary>
    public class Equipment : BaseItem
    {
        public EquipmentConfig Config;

        /// <summary>
        /// Takes name, quality and attributes from the id's EquipmentConfig row.
        /// </summary>
        public override void Init(int id, int amount)
        {
            Config = EquipmentConfig.Get(id);
            ItemIconId = id;
            Amount = amount;
            ItemName = Config.EqpName;
            Quality = (ItemQuality)Config.Quality;
        }

        public int GetEquipGradeOnForm()
        {
            return Config.EqpLevel;
        }

        public string GetMainAttribute()
        {
            return GetAttributeText(Config.Attr.Take(2));
        }

        public string GetDeputyAttribute()
        {
            return GetAttributeText(Config.Attr.Skip(2));
        }

        /// <summary>
        /// A higher grade than the equipment the current role wears, or nothing worn.
        /// </summary>
        public override bool IsRedDotActive()
        {
            Equipment worn = GetCurrentSlot().WornEquipment;
            return worn == null || GetEquipGradeOnForm() > worn.GetEquipGradeOnForm();
        }

        /// <summary>
        /// The equipment slot of the current role, the main player.
        /// </summary>
        public static PlayerEquipmentSlot GetCurrentSlot()
        {
            return MonoBehaviourSingleton<PlayerController>.Instance.GetAlivePlayers()[0].MainPlayerStatus.EquipmentSlots;
        }

        private static string GetAttributeText(IEnumerable<int> attr)
        {
            CombatAttribute attribute = SingletonObject<CombatAttributePool>.Instance.GetCombatAttribute(attr.ToArray());
            string text = attribute.GetChangeAttributeString();
            attribute.Recycle();
            return text;
        }
    }
}
