using System;
using Assets.Scripts.Core.Player;

namespace Assets.Scripts.Core.Data
{
    /// <summary>
    /// The mentor's data, built locally for one occupation.
    /// </summary>
    public class MasterPlayerData : BasePlayerData
    {
        public void Load(Occupation occupation)
        {
            throw new NotImplementedException();
        }
    }
}
