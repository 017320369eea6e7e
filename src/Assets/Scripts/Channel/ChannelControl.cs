using System;

namespace Assets.Scripts.Channel
{
    /// <summary>
    /// Channel login helpers.
    /// </summary>
    public static class ChannelControl
    {
        /// <summary>
        /// Shows the tip for a channel login error state.
        /// </summary>
        public static void CheckLoginErrorTip(string state)
        {
            throw new NotImplementedException();
        }
    }
}
