using System.Reflection;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Base;
using Assets.Scripts.UI.Config;
using Assets.Scripts.UI.Forms.Main;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Form prefabs as the project holds them: registered with Resources at "UI/Forms/" + the id's
    /// name, where UIManager loads them.
    /// </summary>
    public static class FormScene
    {
        /// <summary>
        /// A form prefab: a RectTransform root with the form (Canvas and GraphicRaycaster come with
        /// it) and a "Close" button. Add children and set fields before the form is first shown.
        /// </summary>
        public static T Build<T>(UIFormId formId, UIFormType formType = UIFormType.Normal, bool fullScreen = true) where T : BaseForm
        {
            GameObject go = new GameObject(formId.ToString());
            Resources.Register("UI/Forms/" + formId, go);
            go.AddComponent<RectTransform>();
            T form = go.AddComponent<T>();
            form.FormType = formType;
            form.IsFullScreenForm = fullScreen;
            Button(form, "Close");
            return form;
        }

        /// <summary>
        /// The main form's prefab: the "Flex" button with its combined "RedDot" (off).
        /// </summary>
        public static UIMainForm BuildMainForm()
        {
            UIMainForm main = Build<UIMainForm>(UIFormId.UIMainForm);
            GameObject dot = Child(Button(main, "Flex"), "RedDot");
            dot.SetActive(false);
            Set(main, "_flexRedDot", dot);
            return main;
        }

        /// <summary>
        /// A child with a RectTransform; the name may be a path under existing children.
        /// </summary>
        public static GameObject Child(Component parent, string path)
        {
            int slash = path.LastIndexOf('/');
            Transform under = slash < 0 ? parent.transform : parent.transform.Find(path.Substring(0, slash));
            GameObject child = new GameObject(path.Substring(slash + 1));
            child.AddComponent<RectTransform>().SetParent(under, false);
            return child;
        }

        /// <summary>
        /// A child at the path with a new component of T.
        /// </summary>
        public static T Add<T>(Component parent, string path) where T : Component
        {
            return Child(parent, path).AddComponent<T>();
        }

        public static string Text(Component parent, string path)
        {
            return parent.transform.Find(path).GetComponent<Text>().text;
        }

        public static bool Shown(Component parent, string path)
        {
            return parent.transform.Find(path).gameObject.activeSelf;
        }

        public static Button Button(Component parent, string path)
        {
            return Child(parent, path).AddComponent<Button>();
        }

        /// <summary>
        /// Sets a serialized field, private ones of base classes included.
        /// </summary>
        public static void Set(object target, string field, object value)
        {
            for (System.Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo info = type.GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (info != null)
                {
                    info.SetValue(target, value);
                    return;
                }
            }
            throw new System.MissingFieldException(target.GetType().Name, field);
        }

        /// <summary>
        /// A click on the form's child at the path.
        /// </summary>
        public static void Click(BaseForm form, string path)
        {
            EngineLoop.Click(form.transform.Find(path).gameObject);
        }

        public static string Describe(BaseForm form)
        {
            return string.Format("canvas {0}, touch {1}, layer {2}, x {3}", form.FormCanvas.enabled ? "on" : "off", form.FormRaycaster.enabled ? "on" : "off", form.gameObject.layer, form.transform.localPosition.x);
        }
    }
}
