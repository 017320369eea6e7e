using System;
using LitJson;

namespace Assets.Scripts.Core.Data
{
    /// <summary>
    /// The player's shop equipment, refreshed from the server.
    /// </summary>
    public class ShopData
    {
        public void RefreshShopData(JsonData jsonData)
        {
            throw new NotImplementedException();
        }
    }
}
