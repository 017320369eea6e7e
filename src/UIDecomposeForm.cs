/*
 * Lists up to three decomposable pets or trumps from the inventory, previews the combined items
 * that decomposing them returns, and sends their ids to the server. OnFormShow picks the kind from
 * its first parameter. InitDatas then builds the slots, the reward preview and _decompose, which
 * is the set actually sent. On a successful reply the returned items are added and the consumed
 * items are taken out of the local inventory. The effect panel then replays, and InitDatas runs
 * again on the updated inventory.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using System.Collections.Generic;
using LitJson;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Items;
using Assets.Scripts.UI.PopUp.Pet;
using Assets.Scripts.General;
using Assets.Scripts.UI.Tips;
using Assets.Scripts.UI.Base;
using Assets.Scripts.UI.Customs;

public class UIDecomposeForm : Assets.Scripts.UI.Base.BaseForm {

    [SerializeField]
    private RewardListBar _itemListBar;
    [SerializeField]
    private GameObject _petTittle;
    [SerializeField]
    private GameObject _trumpTittle;
    [SerializeField]
    private DecomposeItem[] _decomposeItems;
    [SerializeField]
    private GameObject _effectPanel;
    [SerializeField]
    private Text _formTip;


    private DecomposeType _type;

    /// <summary>
    /// Every decomposable entry from the inventory, keyed by config id, with the owned count as
    /// value.
    /// </summary>
    private Dictionary<int, int> _decomposeDatas = new Dictionary<int, int>();

    public override void OnFormShow(params object[] param) {
        base.OnFormShow(param);
        _decomposeDatas.Clear();
        _effectPanel.SetActive(false);
        // Without a parameter, the kind from the last showing is kept.
        if (param.Length > 0)
        {
            _type = (DecomposeType)param[0];
        }
        _petTittle.SetActive(_type == DecomposeType.Pet);
        _trumpTittle.SetActive(_type == DecomposeType.Trump);
        _formTip.text = GameConst.GetDecomposeDiscribe(_type);
        InitDatas();
    }

    private void InitDatas() {
        _decomposeDatas = _type == DecomposeType.Pet ? 
            InventoryManager.Instance.GetPetDecomposeItems() : InventoryManager.Instance.GetTrumpDecomposeItems();
        List<BaseItem> items = new List<BaseItem>();
        dpsitemDatas.Clear();
        _decompose.Clear();
        int index = 0;
        // Both branches work alike: they take only the first three entries, in dictionary order,
        // whose key exists in the config.
        if (_type == DecomposeType.Pet)
        {
            var petConfig = PetConfig.GetDictionary();
            foreach (KeyValuePair<int, int> decomposeData in _decomposeDatas)
            {
                if (index < 3 && petConfig.ContainsKey(decomposeData.Key))
                {
                    _decompose.Add(decomposeData.Key, decomposeData.Value);
                    index++;
                    items.Add(ItemTransformer.TransformItem(1, petConfig[decomposeData.Key].Item, decomposeData.Value));
                    // Decompose is a JSON array of [type, id, amount] triples, and each amount is
                    // scaled by the owned count. For example, [1, 100, 5] with 3 owned adds 15 of
                    // item 100 of type 1.
                    var decomposeArray = JsonMapper.ToObject(petConfig[decomposeData.Key].Decompose);
                    for (int i = 0; i < decomposeArray.Count; i++) {
                        int type = (int)decomposeArray[i][0];
                        int id = (int)decomposeArray[i][1];
                        int amount = (int)decomposeArray[i][2];
                        AddItemData(dpsitemDatas, type, id, amount * decomposeData.Value);
                    }
                }
            }
        }
        else {
            var trumpConfig = TrumpConfig.GetDictionary();
            foreach (KeyValuePair<int, int> decomposeData in _decomposeDatas)
            {
                if (index < 3 && trumpConfig.ContainsKey(decomposeData.Key))
                {
                    _decompose.Add(decomposeData.Key, decomposeData.Value);
                    index++;
                    items.Add(ItemTransformer.TransformItem(1, trumpConfig[decomposeData.Key].Item, decomposeData.Value));
                    var decomposeArray = JsonMapper.ToObject(trumpConfig[decomposeData.Key].Decompose);
                    for (int i = 0; i < decomposeArray.Count; i++) {
                        int type = (int)decomposeArray[i][0];
                        int id = (int)decomposeArray[i][1];
                        int amount = (int)decomposeArray[i][2];
                        AddItemData(dpsitemDatas, type, id, amount * decomposeData.Value);
                    }
                }
            }
        }

        var itemDatas = new List<BaseItem>();
        for (int i = 0; i < dpsitemDatas.Count; i++)
        {
            itemDatas.Add(ItemTransformer.TransformItem(dpsitemDatas[i].Type, dpsitemDatas[i].ItemId, dpsitemDatas[i].Amount));
        }

        _itemListBar.Init(itemDatas);
        // Slots beyond the number of entries are initialised with null.
        for (int i = 0; i < _decomposeItems.Length; i++)
        {
            if (items.Count > i)
            {
                _decomposeItems[i].Init(items[i],_type);
            }
            else {
                _decomposeItems[i].Init(null, _type);
            }
        }
    }

    /// <summary>
    /// Returned items, merged by type and id; the reward preview is built from this list.
    /// </summary>
    private List<DecomposeItemData> dpsitemDatas = new List<DecomposeItemData>(3);//保存要返还的rewardBar的数据
    /// <summary>
    /// The at most three entries that are shown and sent to the server, mapping config id to count.
    /// </summary>
    private Dictionary<int, int> _decompose = new Dictionary<int, int>();
    /// <summary>
    /// Adds to an existing entry with the same type and id; otherwise appends once the scan reaches
    /// the end. With (1,100,15) held, adding (1,100,10) gives 25, while (2,7,3) becomes a new
    /// entry.
    /// </summary>
    private void AddItemData(List<DecomposeItemData> datas, int type, int itemId, int amount) {
        if (datas.Count > 0)
        {
            for (int i = 0; i < datas.Count; i++) {
                if (datas[i].Type == type && datas[i].ItemId == itemId)
                {
                    datas[i].AddAmout(amount);
                    break;
                }
                else {
                    if (i == datas.Count - 1) {
                        datas.Add(new DecomposeItemData {
                            Type = type,
                            ItemId = itemId,
                            Amount = amount
                        });
                        break;
                    }
                }
            }
        }
        else {
            datas.Add(new DecomposeItemData {
                Type = type,
                ItemId = itemId,
                Amount = amount
            });
        }
    }

    public override void OnClick(GameObject button) {
        base.OnClick(button);
        switch (button.name)
        {
            case "Close":
                CloseForm();
                break;
            case "Btton_Disjointing":
                if (_decomposeDatas.Count <= 0)
                {
                    GameConst.DecomposeTipNoItem(_type);
                    return;
                }
                // Input stays off until OnServerDataBack re-enables it, whether the reply succeeds
                // or fails.
                DisableFormTouch();
                StringBuilder builder = new StringBuilder();
                int index = 0;
                // Ids are joined with commas and no trailing comma, e.g. keys 101 and 205 give
                // "101,205".
                foreach (KeyValuePair<int, int> decomposeData in _decompose)
                {
                    index++;

                    builder.Append(decomposeData.Key);
                    if (index < _decompose.Count)
                    {
                        builder.Append(",");
                    }
                }
                string ids = builder.ToString();
                if (_type == DecomposeType.Pet)
                {
                    ConnectServer.Instance.GetPetDecompose(ids,OnServerDataBack);
                }
                else {
                    ConnectServer.Instance.GetTrumpDecompose(ids, OnServerDataBack);
                }
                break;
        }
    }

    private void OnServerDataBack(int code, JsonData data) {
        EnableFormTouch();
        if (code != 0)
        {
            MonoBehaviourSingleton<TipControl>.Instance.Tip_One(GameConst.StringDecomposeFail,true);
            Debug.LogError("decompose fail,code = " + code);
            ErrorCode.ErrorTip(code);
            return;
        }
        else {
            // Returned items under the key d are added to the inventory.
            if (data.Keys.Contains("d"))
            {
                MonoBehaviourSingleton<InventoryManager>.Instance.AddItemByJson(data["d"],true);
            }
            // Each decomposed entry's owned count is taken out of the local inventory through its
            // config Item id.
            foreach (KeyValuePair<int, int> decomposeData in _decompose) {
                int itemId = 0;
                if (_type == DecomposeType.Pet)
                {
                    itemId = PetConfig.Get(decomposeData.Key).Item;
                }
                else {
                    itemId = TrumpConfig.Get(decomposeData.Key).Item;
                }
                MonoBehaviourSingleton<InventoryManager>.Instance.AddConsumableItem(itemId, -decomposeData.Value);
            }
            // Turned off and then on, so the effect restarts even if it is still active from the
            // last decompose.
            _effectPanel.SetActive(false);
            _effectPanel.SetActive(true);
            // Rebuilds from the updated inventory, so the next entries, up to three, appear.
            InitDatas();
        }
    
    }

    public override void OnFormHide() {
        base.OnFormHide();
        // Returns the preview items to their pool.
        _itemListBar.RecycleItems(recycleBaseItem:true);
        _effectPanel.SetActive(false);
    }
}
