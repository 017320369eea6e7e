using System;
using LitJson;

namespace Assets.Scripts.Core.Data
{
    /// <summary>
    /// Another player's data, read from the server's answer when inspecting that player.
    /// </summary>
    public class EnemyPlayerData : BasePlayerData
    {
        public void Load(int index, JsonData data)
        {
            throw new NotImplementedException();
        }
    }
}
