using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Player;
using Assets.Scripts.General;
using UnityEngine;

namespace Assets.Scripts.UI.ModelStage
{
    /// <summary>
    /// Shows role, wing and pet models on the UI model stage.
    /// </summary>
    public class ModelMaker : MonoBehaviourSingleton<ModelMaker>
    {
        /// <summary>
        /// One node per pet list slot; each holds the slot's model, named by its model id.
        /// </summary>
        [SerializeField]
        private Transform[] _petListNodes;
        private readonly Dictionary<int, GameObject> _listPets = new Dictionary<int, GameObject>();

        private const string RoleModelPath = "Models/Role/";
        private const string WingModelPath = "Models/Wing/";
        private const float RotateSpeed = 30f;
        private GameObject _model;
        private GameObject _wing;
        private bool _rotate = true;

        public void SetPetListPetsVisible(bool visible)
        {
            foreach (GameObject pet in _listPets.Values)
            {
                pet.SetActive(visible);
            }
        }

        public void ClearPetListPets()
        {
            foreach (GameObject pet in _listPets.Values)
            {
                Destroy(pet);
            }
            _listPets.Clear();
        }

        public void DisablePetListNodes()
        {
            foreach (Transform node in _petListNodes)
            {
                node.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// True when the slot already holds the model; its node is then shown again.
        /// </summary>
        public bool IsListPetLoaded(int modelId, int index)
        {
            GameObject pet;
            if (!_listPets.TryGetValue(index, out pet) || pet.name != modelId.ToString())
            {
                return false;
            }
            _petListNodes[index].gameObject.SetActive(true);
            return true;
        }

        /// <summary>
        /// Places the loaded model in the slot's node, replacing the one there; the transform is
        /// the local x, y and the scale.
        /// </summary>
        public void ShowPetListModels(int modelId, int index, float[] petTransform)
        {
            GameObject pet;
            if (_listPets.TryGetValue(index, out pet))
            {
                Destroy(pet);
            }
            Transform node = _petListNodes[index];
            pet = Instantiate(Resources.Load<GameObject>(ResourcesManager.PetModelPath + modelId), node);
            pet.name = modelId.ToString();
            pet.transform.localPosition = new Vector3(petTransform[0], petTransform[1], 0f);
            pet.transform.localScale = Vector3.one * petTransform[2];
            node.gameObject.SetActive(true);
            _listPets[index] = pet;
        }

        /// <summary>
        /// Shows the role's model on the stage, in place of another role's.
        /// </summary>
        public void ShowModel(Occupation occupation)
        {
            if (_model != null && _model.name == occupation.ToString())
            {
                return;
            }
            DestroyModel();
            _model = Instantiate(Resources.Load<GameObject>(RoleModelPath + occupation), transform);
            _model.name = occupation.ToString();
        }

        /// <summary>
        /// Puts the wing on the shown model; wing 0 shows none.
        /// </summary>
        public void ShowWing(int wingId)
        {
            DestroyWing();
            if (wingId > 0)
            {
                _wing = Instantiate(Resources.Load<GameObject>(WingModelPath + wingId), _model.transform);
            }
        }

        public void DestroyModel()
        {
            Destroy(_model);
            _model = null;
            _wing = null;
        }

        public void DestroyWing()
        {
            Destroy(_wing);
            _wing = null;
        }

        /// <summary>
        /// The shown model turns while rotation is on.
        /// </summary>
        public void RotateModel(bool rotate)
        {
            _rotate = rotate;
        }

        private void Update()
        {
            if (_rotate && _model != null)
            {
                _model.transform.localEulerAngles += new Vector3(0f, RotateSpeed * Time.deltaTime, 0f);
            }
        }
    }
}
