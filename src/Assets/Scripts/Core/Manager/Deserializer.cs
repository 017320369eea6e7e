using System;

namespace Assets.Scripts.Core.Manager
{
    /// <summary>
    /// Fills the config tables from the downloaded settings.
    /// </summary>
    public static class Deserializer
    {
        public static void Deserialize(SerializableSet settings)
        {
            throw new NotImplementedException();
        }
    }
}
