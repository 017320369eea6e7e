using UnityEngine;

namespace Assets.Scripts.Core.Manager
{
    /// <summary>
    /// The settings asset that ships in the data bundle.
    /// </summary>
    public class SerializableSet : ScriptableObject
    {
    }
}
