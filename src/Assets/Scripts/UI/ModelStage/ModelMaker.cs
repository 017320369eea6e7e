using System;
using Assets.Scripts.General;

namespace Assets.Scripts.UI.ModelStage
{
    /// <summary>
    /// Shows role, wing and pet models on the UI model stage.
    /// </summary>
    public class ModelMaker : MonoBehaviourSingleton<ModelMaker>
    {
        public void SetPetListPetsVisible(bool visible)
        {
            throw new NotImplementedException();
        }

        public void ClearPetListPets()
        {
            throw new NotImplementedException();
        }

        public void DisablePetListNodes()
        {
            throw new NotImplementedException();
        }

        public bool IsListPetLoaded(int modelId, int index)
        {
            throw new NotImplementedException();
        }

        public void ShowPetListModels(int modelId, int index, float[] petTransform)
        {
            throw new NotImplementedException();
        }

        public void DestroyModel()
        {
            throw new NotImplementedException();
        }

        public void DestroyWing()
        {
            throw new NotImplementedException();
        }

        public void RotateModel(bool rotate)
        {
            throw new NotImplementedException();
        }
    }
}
