using System;
using LitJson;

namespace Assets.Scripts.Core.Data
{
    /// <summary>
    /// The player's tower progress, filled from the server's tower info.
    /// </summary>
    public class TowerData
    {
        public bool IsDataReady;

        public void Clear()
        {
            throw new NotImplementedException();
        }

        public void Reset(JsonData jsonData)
        {
            throw new NotImplementedException();
        }
    }
}
