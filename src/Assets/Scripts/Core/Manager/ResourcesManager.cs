using System;
using Assets.Scripts.General;
using Object = UnityEngine.Object;

namespace Assets.Scripts.Core.Manager
{
    /// <summary>
    /// Loads resources and pet models.
    /// </summary>
    public class ResourcesManager : MonoBehaviourSingleton<ResourcesManager>
    {
        public T Load<T>(string path) where T : Object
        {
            throw new NotImplementedException();
        }

        public void PreloadPetModel(int modelId, Action<int> callback)
        {
            throw new NotImplementedException();
        }
    }
}
