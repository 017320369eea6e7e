using System;

namespace Assets.Scripts.Core.Items
{
    /// <summary>
    /// An item that a role can wear.
    /// </summary>
    public class Equipment : BaseItem
    {
        public int GetEquipGradeOnForm()
        {
            throw new NotImplementedException();
        }

        public string GetMainAttribute()
        {
            throw new NotImplementedException();
        }

        public string GetDeputyAttribute()
        {
            throw new NotImplementedException();
        }
    }
}
