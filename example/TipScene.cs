using Assets.Scripts.UI.Tips;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The scene's tip object: TipControl with the Text it shows its tips on.
    /// </summary>
    public static class TipScene
    {
        public static Text Build()
        {
            GameObject tip = new GameObject("Tip");
            Text text = new GameObject("TipText").AddComponent<Text>();
            text.transform.SetParent(tip.transform);
            TipControl control = tip.AddComponent<TipControl>();
            FormScene.Set(control, "_tipText", text);
            return text;
        }
    }
}
