/*
 * Shows the player's pets in pages of six slots, with a count of owned pets, page arrows and red
 * dots. AsynasicPetList rebuilds _allPets from every pet config and the player's data.
 * GetTempPetList takes the current page from that list and sets the arrow red dots.
 * InitPetListByPage fills the PetBar slots and background images, then asks ModelMaker for the 3D
 * models. Showing the form resets it to page one and rebuilds everything, while uncovering it
 * refreshes the same page; cover, hide and uncover hide, clear or re-show the models.
 */
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Data;
using Assets.Scripts.UI.Tips;
using Assets.Scripts.General;
using UnityEngine;
using Assets.Scripts.UI.ModelStage;
using Assets.Scripts.UI.Base;
using UnityEngine.UI;
using System;

namespace Assets.Scripts.UI.PopUp.Pet
{
    public class UIPetForm : BaseFormWithHelp
    {
        [SerializeField]
        private Text _openPetNum;
        [SerializeField]
        private Text _pageNum;
        [SerializeField]
        private Transform _petListParent;
        [SerializeField]
        private PetBar _petItem;
        [SerializeField]
        private GameObject _leftBtn;
        [SerializeField]
        private GameObject _rightBtn;
        [SerializeField]
        private Image[] _petBgs;
        [SerializeField]
        private GameObject _exchangeReddot;
        private GameObject _leftBtnRedDot;
        private GameObject _rightBtnRedDot;

        /// <summary>
        /// One entry per pet config, in PetConfig.GetValues order. Pages are index slices of this
        /// list, so it must be rebuilt before any page is taken.
        /// </summary>
        private List<PetData> _allPets = new List<PetData>();
        private int _currentPage = 1;
        /// <summary>
        /// Six pets per page, rounded up: 14 configs give ceil(14/6f) = 3 pages. It is computed
        /// once, when the form object is created.
        /// </summary>
        private int _totalPage = Mathf.CeilToInt(PetConfig.GetKeys().Length / 6f);
        /// <summary>
        /// Pets of the current page. _tempPetPrs holds their config Transform values in the same
        /// slot order, and the model callbacks read both by index.
        /// </summary>
        private List<PetData> _tempPets = new List<PetData>(6);
        private List<float[]> _tempPetPrs = new List<float[]>(6);
        /// <summary>
        /// Slot widgets. The serialized template is added in Init as slot 0, and clones are
        /// appended when a page needs more.
        /// </summary>
        private List<PetBar> _petItems = new List<PetBar>(6);
        
        public override void Init()
        {
            base.Init();
            _petItems.Add(_petItem);
            // Both arrows need a child named RedDot: Find returns null otherwise, and reading
            // .gameObject then throws.
            _leftBtnRedDot = _leftBtn.transform.Find("RedDot").gameObject;
            _rightBtnRedDot = _rightBtn.transform.Find("RedDot").gameObject;
        }
        public override void OnFormShow(params object[] param)
        {
            base.OnFormShow(param);
            // Pet states are rebuilt before the page is taken, because GetTempPetList slices
            // _allPets.
            AsynasicPetList();
            _currentPage = 1;
            RefreshPetNum();
            InitPetListByPage();
            RefreshLeftRightBtnState();
            RefreshExchangeRedDot();
        }
        public override void OnFormDiscover()
        {
            base.OnFormDiscover();
            // Returning to the top keeps the current page and its slots and refreshes only states
            // and levels. The models hidden on cover are made visible again without a new load.
            AsynasicPetList();
            GetTempPetList();
            RefreshPetLists();
            RefreshPetNum();
            RefreshExchangeRedDot();
            MonoBehaviourSingleton<ModelMaker>.Instance.SetPetListPetsVisible(true);
        }

        private void RefreshExchangeRedDot()
        {
            _exchangeReddot.SetActive(MonoBehaviourSingleton<InventoryManager>.Instance.PetExchangeReddot());
        }
        
        public override void OnFormCover()
        {
            base.OnFormCover();
            MonoBehaviourSingleton<ModelMaker>.Instance.SetPetListPetsVisible(false);
        }
        public override void OnFormHide()
        {
            base.OnFormHide();
            MonoBehaviourSingleton<ModelMaker>.Instance.ClearPetListPets();
        }
        public override void OnClick(GameObject button)
        {
            base.OnClick(button);

            switch (button.name)
            {
                case "Close":
                    CloseForm();
                    break;
                case "Left":
                    // There is no bounds check here; RefreshLeftRightBtnState shows each arrow
                    // only while a page exists on that side.
                    _currentPage--;
                    RefreshLeftRightBtnState();
                    InitPetListByPage();
                    break;
                case "Right":
                    _currentPage++;
                    RefreshLeftRightBtnState();
                    InitPetListByPage();
                    break;
                case "Button_Jingpo":
                    Assets.Scripts.General.MonoBehaviourSingleton<UIManager>.Instance.ShowForm(UIFormId.UIPetShopForm);
                    break;
            }
        }
        public void RefreshPetNum() {
            // Owned pets over all configured pets, e.g. 5 owned of 14 shows 5/14.
            _openPetNum.text = MonoBehaviourSingleton<DataManager>.Instance.PlayerData.PetData.Count + "/" + PetConfig.GetKeys().Length;
        }


        #region refresh & InitData
        private void AsynasicPetList()
        {
            _allPets.Clear();
            var allPetConfig = PetConfig.GetValues();
            PlayerServerData playerData = MonoBehaviourSingleton<DataManager>.Instance.PlayerData;
            foreach (PetConfig config in allPetConfig)
            {
                PetData data = new PetData
                {
                    Config = config,
                };
                // An active pet wins over a ready one, and its level comes from PetData keyed by
                // the config id. Pets that are neither active nor ready are locked.
                if (playerData.IsPetActive(config.Id))
                {
                    data.PetState = PetState.Open;
                    data.PetLevel = (int)playerData.PetData[config.Id];
                }
                else if (playerData.IsPetReady(config.Id))
                {
                    data.PetState = PetState.Ready;
                }
                else {
                    data.PetState = PetState.Locked;
                }
                _allPets.Add(data);
            }
        }

        private void GetTempPetList() {
            _tempPets.Clear();
            // The last page takes whatever remains: with 14 pets, page 3 gets GetRange(12, 2).
            // Earlier pages take exactly six.
            if (_currentPage >= _totalPage)
            {
                _tempPets = _allPets.GetRange((_currentPage - 1) * 6, _allPets.Count - (_currentPage - 1) * 6);
            }
            else {
                _tempPets = _allPets.GetRange((_currentPage - 1) * 6, 6);
            }
            //红点
            _prevPets.Clear();
            _nextPets.Clear();
            // The right-arrow dot looks at every pet after the current page, but the left-arrow
            // dot looks only at the six pets of the page just before. With 14 pets on page 2, that
            // is indexes 12 and 13 to the right and 0 to 5 to the left.
            if (_totalPage > 1 && _currentPage < _totalPage)
            {
                _nextPets = _allPets.GetRange(_currentPage * 6, _allPets.Count - _currentPage * 6);
            }
            if (_totalPage > 1 && _currentPage > 1)
            {
                _prevPets = _allPets.GetRange((_currentPage - 2) * 6, 6);
            }
            bool prev = false;
            bool next = false;
            if (_prevPets.Count != 0)
            {
                for (int i = 0; i < _prevPets.Count; i++)
                {
                    // A dot lights as soon as one pet is ready to unlock or passes
                    // CanPetIntensity.
                    if (_prevPets[i].PetState == PetState.Ready || MonoBehaviourSingleton<DataManager>.Instance.PlayerData.CanPetIntensity(_prevPets[i].Config.Id))
                    {
                        prev = true;
                        break;
                    }
                }
            }
            if (_nextPets.Count != 0)
            {
                for (int i = 0; i < _nextPets.Count; i++)
                {
                    if (_nextPets[i].PetState == PetState.Ready || MonoBehaviourSingleton<DataManager>.Instance.PlayerData.CanPetIntensity(_nextPets[i].Config.Id))
                    {
                        next = true;
                        break;
                    }
                }
            }
            _leftBtnRedDot.SetActive(prev);
            _rightBtnRedDot.SetActive(next);
        }

        private List<PetData> _prevPets = new List<PetData>();
        private List<PetData> _nextPets = new List<PetData>();
        private void InitPetListByPage()
        {

            GetTempPetList();
            // Clones the template until the parent has as many children as the page has pets; the
            // clones stay for later pages.
            for (int i = _petListParent.childCount; i < _tempPets.Count; i++)
            {
                _petItems.Add(GameObject.Instantiate(_petItem, _petListParent));
            }
            // Surplus children are hidden, not destroyed: on a two-pet last page, children 2 to 5
            // are switched off.
            for (int i = _tempPets.Count; i < _petListParent.childCount; i++)
            {
                _petListParent.GetChild(i).gameObject.SetActive(false);
            }
            int[] ids = new int[_tempPets.Count];
            _tempPetPrs.Clear();
            // Background images are shown only for occupied slots.
            for (int i = 0; i < _petBgs.Length; i++)
            {
                _petBgs[i].gameObject.SetActive(i < _tempPets.Count);
            }
            for (int i = 0; i < _tempPets.Count; i++)
            {
                PetBar petBar = _petItems[i];
                if (petBar != null)
                {
                    petBar.gameObject.SetActive(true);
                    petBar.Init(_tempPets[i],i);
                    // ids and _tempPetPrs are filled in slot order, so PreLoadPetModels can pair
                    // each model id with its slot and transform.
                    ids[i] = _tempPets[i].Config.Model;
                    _tempPetPrs.Add(_tempPets[i].Config.Transform);
                }
            }
            PreLoadPetModels(ids);
        }

        private void RefreshPetLists() {
            // Reuses the slots and models that InitPetListByPage set up and only re-initialises
            // each bar with fresh data.
            for (int i = 0; i < _tempPets.Count; i++)
            {
                PetBar petBar = _petItems[i];
                if (petBar != null)
                {
                    petBar.gameObject.SetActive(true);
                    petBar.Init(_tempPets[i],i);
                    _tempPetPrs.Add(_tempPets[i].Config.Transform);
                }
            }
        }

        /// <summary>
        /// Takes a slot index and swaps that slot's background to the stencil material for the open
        /// or closed state.
        /// </summary>
        public void RefreshPetBg(int index,bool open) {
            _petBgs[index].material = MonoBehaviourSingleton<MaterialManager>.Instance.GetStencilMaterial(open);
        }

        private void PreLoadPetModels(int[] ids)
        {
            // Existing list nodes are disabled first. A slot whose model is already loaded at that
            // index is not requested again.
            MonoBehaviourSingleton<ModelMaker>.Instance.DisablePetListNodes();
            for (int i = 0; i < ids.Length; i++)
            {
                // A copy per iteration is needed because the callback runs later, and a captured i
                // would hold its final value by then.
                int index = i;
                if (!MonoBehaviourSingleton<ModelMaker>.Instance.IsListPetLoaded(ids[index], index))
                {
                    MonoBehaviourSingleton<ResourcesManager>.Instance.PreloadPetModel(ids[i], (modelid) => {
                        // Loads can finish after the form has closed or the page has turned; the
                        // model is then not shown.
                        if (FormCanvas.isActiveAndEnabled && index < _tempPets.Count && _tempPets[index].Config.Model == modelid) {
                            MonoBehaviourSingleton<ModelMaker>.Instance.ShowPetListModels(modelid, index, _tempPetPrs[index]);
                        }
                    });
                }
            }
        }

        private void RefreshLeftRightBtnState()
        {
            // With one page or none, both arrows are hidden.
            if (_totalPage <= 1)
            {
                _leftBtn.SetActive(false);
                _rightBtn.SetActive(false);
            }
            else
            {
                _leftBtn.SetActive(_currentPage > 1);
                _rightBtn.SetActive(_currentPage < _totalPage);
            }
            _pageNum.text = _currentPage + "/" + _totalPage;
        }
        #endregion



    }
}
