using System.Collections.Generic;

namespace Assets.Scripts.Core.Items
{
    /// <summary>
    /// Builds items from their (type, id, amount) triple, reusing recycled ones.
    /// </summary>
    public static class ItemTransformer
    {
        /// <summary>
        /// The type of EquipmentConfig rows; any other type is an ItemConfig row.
        /// </summary>
        public const int EquipmentType = 2;

        private static readonly List<BaseItem> _recycled = new List<BaseItem>();

        public static BaseItem TransformItem(int type, int id, int amount)
        {
            bool isEquipment = type == EquipmentType;
            BaseItem item = _recycled.FindLast(old => old is Equipment == isEquipment);
            if (item == null)
            {
                item = isEquipment ? new Equipment() : new BaseItem();
            }
            _recycled.Remove(item);
            item.Init(id, amount);
            return item;
        }

        public static void Recycle(BaseItem item)
        {
            _recycled.Add(item);
        }

        public static bool IsRecycled(BaseItem item)
        {
            return _recycled.Contains(item);
        }
    }
}
