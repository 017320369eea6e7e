using System;
using System.Collections.Generic;
using System.Text;
using Assets.Scripts.Core.Items;
using Assets.Scripts.General;
using Assets.Scripts.UI.Tips;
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

        private const string StringGot = "获得";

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

        /// <summary>
        /// The token as an item (type 1, as config rows give tokens) of the amount held.
        /// </summary>
        public BaseItem GetTokenItem(int tokenId)
        {
            return ItemTransformer.TransformItem(1, tokenId, (int)GetTokenAmount(tokenId));
        }

        /// <summary>
        /// Token 9003 is the pet soul (精魄) that the pet shop takes; GameConfig 4101 is the price of
        /// its cheapest exchange.
        /// </summary>
        public bool PetExchangeReddot()
        {
            return IsTokenEnough(9003, (ulong)GameConfigConfig.Get(4101).Value);
        }

        /// <summary>
        /// Held pet items: count by PetConfig id.
        /// </summary>
        public Dictionary<int, int> GetPetDecomposeItems()
        {
            return GetHeld(PetConfig.GetValues(), row => row.Item);
        }

        public Dictionary<int, int> GetTrumpDecomposeItems()
        {
            return GetHeld(TrumpConfig.GetValues(), row => row.Item);
        }

        private Dictionary<int, int> GetHeld<T>(IEnumerable<T> rows, Func<T, int> item) where T : ConfigTable<T>
        {
            Dictionary<int, int> items = MonoBehaviourSingleton<DataManager>.Instance.PlayerData.Items;
            Dictionary<int, int> held = new Dictionary<int, int>();
            foreach (T row in rows)
            {
                int amount;
                if (items.TryGetValue(item(row), out amount))
                {
                    held[row.Id] = amount;
                }
            }
            return held;
        }

        /// <summary>
        /// Adds the [type, id, amount] rows: to a token the player has, else to the held items;
        /// show tips what was got.
        /// </summary>
        public void AddItemByJson(JsonData itemJson, bool show)
        {
            StringBuilder tip = new StringBuilder(StringGot);
            for (int i = 0; i < itemJson.Count; i++)
            {
                int id = (int)itemJson[i][1];
                int amount = (int)itemJson[i][2];
                if (_tokens.ContainsKey(id))
                {
                    _tokens[id] += (ulong)amount;
                    if (OnTokenChange != null)
                    {
                        OnTokenChange(id);
                    }
                }
                else
                {
                    AddConsumableItem(id, amount);
                }
                if (show)
                {
                    BaseItem item = ItemTransformer.TransformItem((int)itemJson[i][0], id, amount);
                    tip.Append(' ').Append(item.ItemName).Append('×').Append(amount);
                    item.Recycle();
                }
            }
            if (show)
            {
                MonoBehaviourSingleton<TipControl>.Instance.Tip_One(tip.ToString(), true);
            }
        }

        /// <summary>
        /// Changes the held amount of the player data's item; none left removes it.
        /// </summary>
        public void AddConsumableItem(int itemId, int amount)
        {
            Dictionary<int, int> items = MonoBehaviourSingleton<DataManager>.Instance.PlayerData.Items;
            int held;
            items.TryGetValue(itemId, out held);
            if (held + amount > 0)
            {
                items[itemId] = held + amount;
            }
            else
            {
                items.Remove(itemId);
            }
        }
    }
}
