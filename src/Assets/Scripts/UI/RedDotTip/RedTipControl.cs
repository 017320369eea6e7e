using Assets.Scripts.General;

namespace Assets.Scripts.UI.RedDotTip
{
    /// <summary>
    /// Sets the red dots that the client decides on its own.
    /// </summary>
    public class RedTipControl : MonoBehaviourSingleton<RedTipControl>
    {
        /// <summary>
        /// Passes the state to the flex buttons' combined dot if a button of that type is there.
        /// </summary>
        public void RefreshLocalRedDot(RedDotType type, bool value)
        {
            ButtonFlexControl control = MonoBehaviourSingleton<ButtonFlexControl>.Instance;
            if (control.ContainRedDotType(type))
            {
                control.SetRedDotTypeState(type, value);
            }
        }
    }
}
