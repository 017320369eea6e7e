using System;
using System.Collections;
using Assets.Scripts.General;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Scripts.Core.Manager
{
    /// <summary>
    /// Loads resources and pet models.
    /// </summary>
    public class ResourcesManager : MonoBehaviourSingleton<ResourcesManager>
    {
        public const string PetModelPath = "Models/Pet/";

        public T Load<T>(string path) where T : Object
        {
            return UnityEngine.Resources.Load<T>(path);
        }

        /// <summary>
        /// Loads the pet model over a frame, then calls back with its id.
        /// </summary>
        public void PreloadPetModel(int modelId, Action<int> callback)
        {
            StartCoroutine(LoadPetModel(modelId, callback));
        }

        private IEnumerator LoadPetModel(int modelId, Action<int> callback)
        {
            yield return null;
            Load<GameObject>(PetModelPath + modelId);
            callback(modelId);
        }
    }
}
