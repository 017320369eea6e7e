using UnityEngine;

namespace Assets.Scripts.UI
{
    /// <summary>
    /// Vertical colour gradient of a UI graphic, from its top colour to its bottom colour.
    /// </summary>
    public class Gradient : MonoBehaviour
    {
        public Color TopColor;
        public Color BottomColor;

        public void SetColor(Color topColor, Color bottomColor)
        {
            TopColor = topColor;
            BottomColor = bottomColor;
        }
    }
}
