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

        private readonly Dictionary<int, ulong> _tokens = new Dictionary<int, ulong>();

        public bool IsTokenEnough(int tokenId, ulong amount)
        {
            return GetTokenAmount(tokenId) >= amount;
        }

        /// <summary>
        /// Takes the balances of a JSON object keyed by token id and raises OnTokenChange for each.
        /// </summary>
        public void RefreshServerToken(JsonData tokenJson)
        {
            foreach (string key in tokenJson.Keys)
            {
                int tokenId = int.Parse(key);
                _tokens[tokenId] = ulong.Parse(tokenJson[key].ToJson());
                if (OnTokenChange != null)
                {
                    OnTokenChange(tokenId);
                }
            }
        }

        public ulong GetTokenAmount(int tokenId)
        {
            ulong amount;
            _tokens.TryGetValue(tokenId, out amount);
            return amount;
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
