using System.Collections.Generic;
using LitJson;

namespace Assets.Scripts.Core.Data
{
    /// <summary>
    /// The player's shop equipment, refreshed from the server.
    /// </summary>
    public class ShopData
    {
        /// <summary>
        /// Equipment config ids on sale, in the server's order.
        /// </summary>
        public readonly List<int> EquipIds = new List<int>();

        public void RefreshShopData(JsonData jsonData)
        {
            EquipIds.Clear();
            for (int i = 0; i < jsonData.Count; i++)
            {
                EquipIds.Add((int)jsonData[i]);
            }
        }
    }
}
