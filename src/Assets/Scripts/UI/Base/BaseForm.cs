/*
 * Base class for the game's UI forms. On Awake it caches its Canvas, GraphicRaycaster,
 * RectTransform and GameObject, then binds a click sound to each child Button. The OnFormShow,
 * OnFormCover, OnFormDiscover and OnFormHide hooks work two separate switches: whether the canvas
 * is drawn (with an off-screen X offset and a layer swap) and whether the raycaster accepts input.
 * IsDiscover reads only the raycaster, so a covered form is still drawn but reports false.
 * Subclasses override the hooks and call base to keep both switches in step. Init must run before
 * any other member, since the cached references are null until then.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.UI.Event;
using Assets.Scripts.Audio;
using Assets.Scripts.UI.Config;
using Assets.Scripts.General;
using Assets.Scripts.Core.Data;
using Assets.Scripts.Core.Manager;

namespace Assets.Scripts.UI.Base
{
    /// <summary>
    /// Unity adds a Canvas and a GraphicRaycaster when this script is attached, so the GetComponent
    /// calls in Init find both.
    /// </summary>
    [RequireComponent(typeof(Canvas), typeof(GraphicRaycaster))]
    public abstract class BaseForm : MonoBehaviour
    {
        /// <summary>
        /// 不检测所有界面，是否全屏界面
        /// 不是全屏界面时，关闭弹窗界面，或者该界面上弹窗，会重新显示上一层级单元界面
        /// </summary>
        public bool IsFullScreenForm = true; // 缺省true 大多数不需要关闭上一层级，如果设置false 相反

        #region 界面属性

        [HideInInspector]
        public Canvas FormCanvas;       // 窗体画布
        [HideInInspector]
        public GraphicRaycaster FormRaycaster; // 射线投射器
        /// <summary>
        /// CloseForm passes this id to UIManager.HideForm to close this form.
        /// </summary>
        [HideInInspector]
        public UIFormId FormId;         // 窗体Id
        public UIFormType FormType;     // 窗体类型
        public UIShowFormMode ShowMode;    // 窗体展示模式
        public bool IsClearStack = false;// 强制清空栈
        protected RectTransform CacheRectTransform; // 缓存的组件
        protected GameObject CacheGameObject; // 缓存的对象
        #endregion

        #region 界面层级管理参数

        /// <summary>
        /// EnableFormCanvas and DisableFormCanvas switch the GameObject's layer between these two
        /// values.
        /// </summary>
        protected readonly int UILayer = 5;
        protected readonly int HideLayer = 2;

        #endregion

        /// <summary>
        /// This is true after OnFormShow or OnFormDiscover and false after OnFormCover or
        /// OnFormHide, whatever Canvas.enabled is.
        /// </summary>
        public bool IsDiscover// 界面是否可视
        {
            get
            {
                return FormRaycaster.enabled;
            }
        }

        /// <summary>
        /// A subclass that overrides Init has to call base.Init here, or every cached component
        /// stays null.
        /// </summary>
        public void Awake()
        {
            Init();
        }
        /// <summary>
        /// 初始化 在此函数进行注册
        /// </summary>
        public virtual void Init()
        {
            FormCanvas = GetComponent<Canvas>();
            FormRaycaster = GetComponent<GraphicRaycaster>();
            CacheRectTransform = GetComponent<RectTransform>();
            CacheGameObject = gameObject;
            // Buttons are registered after the caches are filled because the path-based
            // RigisterButtonEvent overload reads CacheRectTransform.
            RigisterButton();

        }
        /// <summary>
        /// 注册UI界面上的按钮
        /// </summary>
        public virtual void RigisterButton()
        {
            // With the default arguments, only active buttons are returned, including one on this
            // object itself. A button that is inactive at Awake gets no click sound.
            Button[] buttonArray = GetComponentsInChildren<Button>();
            for (int i = 0; i < buttonArray.Length; i++)
            {
                // This assigns the listener's OnClick rather than adding to it, so a later
                // path-based registration for the same button replaces this handler.
                RigisterButtonEvent(buttonArray[i]);
            }
        }

        /// <summary>
        /// The default handler only plays the click sound, so an override keeps the sound only by
        /// calling base.
        /// </summary>
        public virtual void OnClick(GameObject button)
        {
            MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(SoundList.Click);
        }

        /// <summary>
        /// 显示界面.当界面初始化完成，request请求返回,资源加载完成做一系列初始化操作.
        /// </summary>
        /// <param name="param">传递数据</param>
        public virtual void OnFormShow(params System.Object[] param)
        {
            EnableFormCanvas();

            // overrideSorting lets this canvas use its own sorting order instead of inheriting the
            // parent canvas order.
            FormCanvas.overrideSorting = true;

            EnableFormTouch();
            //界面打开音效
            MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(SoundList.OpenForm);
        }

        /// <summary>
        /// 覆盖不激活show窗体
        /// </summary>
        public virtual void OnFormCover()
        {
            // The canvas stays enabled, so a form under a popup is still drawn but takes no
            // clicks.
            DisableFormTouch();
        }

        /// <summary>
        /// 发现窗体
        /// </summary>
        public virtual void OnFormDiscover()
        {
            EnableFormTouch();
        }

        public virtual void OnFormHide()
        {
            DisableFormCanvas();
            DisableFormTouch();
        }

        /// <summary>
        /// show激活界面
        /// </summary>
        public void EnableFormTouch()
        {
            FormRaycaster.enabled = true;
        }

        /// <summary>
        /// 隐藏窗体
        /// </summary>
        public void DisableFormTouch()
        {
            FormRaycaster.enabled = false;
        }

        public virtual void EnableFormCanvas()
        {
            FormCanvas.enabled = true;
            // Besides enabling the canvas, the form is moved back to local X 0. DisableFormCanvas
            // moves it to X 10000 and swaps in HideLayer.
            CacheRectTransform.SetLocalX(0);
            CacheGameObject.layer = UILayer;
        }
        public virtual void DisableFormCanvas()
        {
            FormCanvas.enabled = false;
            CacheRectTransform.SetLocalX(10000);
            CacheGameObject.layer = HideLayer;
        }

        protected void RigisterButtonEvent(string path, EventTriggerListener.VoidDelegate delHandle)
        {
            // The path is relative to this form's transform, and a path that matches nothing is
            // skipped.
            Transform buttonTransform = CacheRectTransform.Find(path);
            if (buttonTransform != null)
            {
                GameObject button = buttonTransform.gameObject;
                // This replaces any handler set earlier, including the click sound from
                // RigisterButton, so that sound plays only if delHandle plays it.
                EventTriggerListener.Get(button).OnClick = delHandle;
            }
        }
        protected void RigisterButtonEvent(Button button)
        {
            EventTriggerListener.Get(button.gameObject).OnClick = OnClick;
        }

        protected void ShowForm(UIFormId formId, params System.Object[] param)
        {
            MonoBehaviourSingleton<UIManager>.Instance.ShowForm(formId, param);
        }
        protected void ShowForm(UIFormId formId)
        {
            // The manager receives null as the parameter array.
            MonoBehaviourSingleton<UIManager>.Instance.ShowForm(formId, null);
        }

        protected virtual void CloseForm()
        {
            // When HideForm returns false, the popup stack is cleared and this object is
            // destroyed. Unity carries out the Destroy at the end of the frame.
            if (MonoBehaviourSingleton<UIManager>.Instance.HideForm(FormId) == false)
            {
                //界面不存在，代表出栈中，说明是弹窗，直接弹出
                MonoBehaviourSingleton<UIManager>.Instance.ClearPopUpForm();
                Destroy(gameObject);
            }
        }
        protected void CloseForm(UIFormId formId)
        {
            // The result of HideForm is ignored, so an id the manager does not track simply does
            // nothing more.
            MonoBehaviourSingleton<UIManager>.Instance.HideForm(formId);
        }
    }
}
