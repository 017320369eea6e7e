using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Items;
using Assets.Scripts.General;
using LitJson;

namespace Assets.Scripts.Core.Manager
{
    /// <summary>
    /// Holds the player's tokens and items.
    /// </summary>
    public class InventoryManager : MonoBehaviourSingleton<InventoryManager>
    {
        /// <summary>
        /// Raised with the token id whenever a token amount changes.
        /// </summary>
        public event Action<int> OnTokenChange;

        public bool IsTokenEnough(int tokenId, ulong amount)
        {
            throw new NotImplementedException();
        }

        public void RefreshServerToken(JsonData tokenJson)
        {
            throw new NotImplementedException();
        }

        public ulong GetTokenAmount(int tokenId)
        {
            throw new NotImplementedException();
        }

        public BaseItem GetTokenItem(int tokenId)
        {
            throw new NotImplementedException();
        }

        public bool PetExchangeReddot()
        {
            throw new NotImplementedException();
        }

        public Dictionary<int, int> GetPetDecomposeItems()
        {
            throw new NotImplementedException();
        }

        public Dictionary<int, int> GetTrumpDecomposeItems()
        {
            throw new NotImplementedException();
        }

        public void AddItemByJson(JsonData itemJson, bool show)
        {
            throw new NotImplementedException();
        }

        public void AddConsumableItem(int itemId, int amount)
        {
            throw new NotImplementedException();
        }
    }
}
