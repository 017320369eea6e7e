using System;

namespace Assets.Scripts.Core.Items
{
    /// <summary>
    /// Builds items from their (type, id, amount) triple.
    /// </summary>
    public static class ItemTransformer
    {
        public static BaseItem TransformItem(int type, int id, int amount)
        {
            throw new NotImplementedException();
        }
    }
}
