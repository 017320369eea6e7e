using System.Collections.Generic;
using Assets.Scripts.General;
using Assets.Scripts.UI.Base;
using Assets.Scripts.UI.Config;
using UnityEngine;

namespace Assets.Scripts.UI
{
    /// <summary>
    /// Opens forms by id and keeps the full-screen and popup stacks. A form's prefab is loaded
    /// once from Resources at "UI/Forms/" + the id's name. Full-screen forms are made once and
    /// held; a popup is made on each show, is not held, and destroys itself when it closes.
    /// </summary>
    public class UIManager : MonoBehaviourSingleton<UIManager>
    {
        private const string FormPath = "UI/Forms/";

        private readonly Dictionary<UIFormId, BaseForm> _prefabs = new Dictionary<UIFormId, BaseForm>();
        private readonly Dictionary<UIFormId, BaseForm> _forms = new Dictionary<UIFormId, BaseForm>();
        private readonly List<BaseForm> _fullScreenForms = new List<BaseForm>();
        private readonly List<BaseForm> _popUpForms = new List<BaseForm>();

        /// <summary>
        /// A popup, or a form with IsFullScreenForm, covers the forms below it; IsClearStack first
        /// clears the popups and ShowMode.HideOther hides the other full-screen forms instead.
        /// </summary>
        public void ShowForm(UIFormId formId, params object[] param)
        {
            BaseForm prefab = LoadPrefab(formId);
            if (prefab.IsClearStack)
            {
                while (_popUpForms.Count > 0)
                {
                    Destroy(_popUpForms[0].gameObject);
                    _popUpForms.RemoveAt(0);
                }
            }
            BaseForm form;
            if (prefab.FormType == UIFormType.PopUp)
            {
                form = Create(prefab, formId);
                Layer(false, true);
                _popUpForms.Add(form);
            }
            else
            {
                form = GetForm(formId);
                _fullScreenForms.Remove(form);
                if (form.ShowMode == UIShowFormMode.HideOther)
                {
                    foreach (BaseForm other in _fullScreenForms)
                    {
                        other.OnFormHide();
                    }
                    _fullScreenForms.Clear();
                }
                else if (Covers(form))
                {
                    Layer(false, false);
                }
                _fullScreenForms.Add(form);
            }
            form.OnFormShow(param ?? new object[0]);
        }

        /// <summary>
        /// Returns false when the manager does not hold the form (a popup).
        /// </summary>
        public bool HideForm(UIFormId formId)
        {
            BaseForm form;
            if (!_forms.TryGetValue(formId, out form))
            {
                return false;
            }
            int index = _fullScreenForms.IndexOf(form);
            if (index >= 0)
            {
                _fullScreenForms.RemoveAt(index);
                form.OnFormHide();
                if (index == _fullScreenForms.Count && _popUpForms.Count == 0 && Covers(form))
                {
                    Layer(true, false);
                }
            }
            return true;
        }

        /// <summary>
        /// Takes the closing popup, the top one (only it takes touches), off the stack and
        /// discovers the forms below it.
        /// </summary>
        public void ClearPopUpForm()
        {
            if (_popUpForms.Count > 0)
            {
                _popUpForms.RemoveAt(_popUpForms.Count - 1);
            }
            Layer(true, true);
        }

        /// <summary>
        /// The held form, made (hidden) on first use; for a popup the shown one, or null.
        /// </summary>
        public BaseForm GetForm(UIFormId formId)
        {
            BaseForm form;
            if (!_forms.TryGetValue(formId, out form))
            {
                BaseForm prefab = LoadPrefab(formId);
                if (prefab.FormType == UIFormType.PopUp)
                {
                    return _popUpForms.FindLast(popUp => popUp.FormId == formId);
                }
                form = Create(prefab, formId);
                _forms[formId] = form;
            }
            return form;
        }

        public BaseForm GetTopPopUpForm()
        {
            return _popUpForms.Count > 0 ? _popUpForms[_popUpForms.Count - 1] : null;
        }

        private BaseForm LoadPrefab(UIFormId formId)
        {
            BaseForm prefab;
            if (!_prefabs.TryGetValue(formId, out prefab))
            {
                prefab = Resources.Load<GameObject>(FormPath + formId).GetComponent<BaseForm>();
                _prefabs[formId] = prefab;
            }
            return prefab;
        }

        private BaseForm Create(BaseForm prefab, UIFormId formId)
        {
            BaseForm form = Instantiate(prefab, transform);
            form.FormId = formId;
            form.DisableFormCanvas();
            form.DisableFormTouch();
            return form;
        }

        private static bool Covers(BaseForm form)
        {
            return form.IsFullScreenForm || form.FormType == UIFormType.PopUp;
        }

        /// <summary>
        /// Covers or discovers the forms that take touches, from the top (popups too, or the
        /// full-screen forms alone) down to the first that covers the ones below it.
        /// </summary>
        private void Layer(bool discover, bool withPopUps)
        {
            List<BaseForm> forms = new List<BaseForm>(_fullScreenForms);
            if (withPopUps)
            {
                forms.AddRange(_popUpForms);
            }
            for (int i = forms.Count - 1; i >= 0; i--)
            {
                if (discover)
                {
                    forms[i].OnFormDiscover();
                }
                else
                {
                    forms[i].OnFormCover();
                }
                if (Covers(forms[i]))
                {
                    break;
                }
            }
        }
    }
}
