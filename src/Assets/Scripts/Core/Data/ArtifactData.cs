/*
 * Caches progress for weapon and suit entries keyed by config id. Each RefresWeaponData or
 * RefresSuitData call turns a 3×2 JSON array into a ProgressData, reusing the existing object when
 * the id is already known. Keys are kept in lists next to the dictionaries, so the per-occupation
 * queries scan in insertion order. They return the first entry whose tasks are all done or which
 * CheckDirectActive unlocks through VIP level or token balance. The constructor reads
 * DataManager's roles, so player data must be loaded first, and Clear empties everything.
 */
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Player;
using Assets.Scripts.General;
using LitJson;

namespace Assets.Scripts.Core.Data
{
    /// <summary>
    /// Holds three tasks, each a row of two ints from the JSON, where column 0 is tested against
    /// column 1. BackUpJsonData keeps the array last given to Reset.
    /// </summary>
    public class ProgressData
    {
        public JsonData BackUpJsonData;
        public bool IsComplete;
        public int[,] Progress;

        public ProgressData(JsonData jsonData, int[] taskId)
        {
            IsComplete = false;
            Progress = new int[3,2];

            Reset(jsonData, taskId);
        }

        /// <summary>
        /// IsComplete starts true and is ANDed over the three rows, so one unfinished task makes it
        /// false; this also overrides the false set in the constructor. Both arguments need at
        /// least three entries, and each JSON row needs two numbers. For example, rows [5,10],
        /// [3,3] and [2,2] with ordinary task ids give false because 5 &lt; 10.
        /// </summary>
        public void Reset(JsonData jsonData, int[] taskId)
        {
            BackUpJsonData = jsonData;
            IsComplete = true;

            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 2; j++)
                {
                    Progress[i, j] = (int)jsonData[i][j];
                }

                // Task ids 791 to 799 count as done once column 0 reaches 1, whatever column 1
                // holds. A row [1, 10] passes here but would fail the general test.
                if (taskId[i] >= 791 && taskId[i] <= 799)
                {
                    IsComplete &= Progress[i, 0] >= 1;
                }
                else
                {
                    IsComplete &= Progress[i, 0] >= Progress[i, 1];
                }
            }
        }
    }

    public class ArtifactData
    {
        public bool IsLoadingData;

        private Dictionary<int, ProgressData> _artifactWeaponDatas;
        private Dictionary<int, ProgressData> _artifactSuitDatas;

        private List<int> _weaponKeys;
        private List<int> _suitKeys;

        /// <summary>
        /// Each capacity is the config entry count minus the lengths of every role's
        /// ActiveArtifacts or ActiveSuits, so 12 weapon configs with 4 active gives 8. The result
        /// must not be negative, because Dictionary and List reject a negative capacity.
        /// </summary>
        public ArtifactData()
        {
            int count = 0;

            for (int i = 0; i < DataManager.Instance.PlayerData.RolesData.Count; i++)
            {
                count += DataManager.Instance.PlayerData.RolesData[i].ActiveArtifacts.Length;
            }

            count = GodWeaponConfig.GetDictionary().Count - count;

            _artifactWeaponDatas = new Dictionary<int, ProgressData>(count);
            _weaponKeys = new List<int>(count);

            count = 0;

            for (int i = 0; i < DataManager.Instance.PlayerData.RolesData.Count; i++)
            {
                count += DataManager.Instance.PlayerData.RolesData[i].ActiveSuits.Length;
            }

            count = GodSuitConfig.GetDictionary().Count - count;

            _artifactSuitDatas = new Dictionary<int, ProgressData>(count);
            _suitKeys = new List<int>(count);
        }
        #region 武器
        /// <summary>
        /// The weapon's three task ids are looked up so ProgressData can apply the 791–799 rule. A
        /// known id has its ProgressData reset in place. A new id is added to _weaponKeys and the
        /// dictionary together, which keeps the two in step.
        /// </summary>
        public void RefresWeaponData(int weaponId, JsonData jsonData)
        {
            GodWeaponConfig weaponConfig = GodWeaponConfig.Get(weaponId);
            int[] taskId = new int [3]{ weaponConfig.TaskID1 , weaponConfig.TaskID2 ,weaponConfig.TaskID3 };

            if (_weaponKeys.Contains(weaponId))
            {
                _artifactWeaponDatas[weaponId].Reset(jsonData, taskId);
            }
            else
            {
                _weaponKeys.Add(weaponId);
                _artifactWeaponDatas.Add(weaponId, new ProgressData(jsonData, taskId));
            }
        }

        public ProgressData GetWeaponData(int weaponId)
        {
            if (_weaponKeys.Contains(weaponId))
            {
                return _artifactWeaponDatas[weaponId];
            }

            return null;
        }

        /// <summary>
        /// Removes the weapon id from both the key list and the dictionary; unknown ids are
        /// ignored.
        /// </summary>
        public void RemoveArtifactData(int weaponId)
        {
            if (_weaponKeys.Contains(weaponId))
            {
                _weaponKeys.Remove(weaponId);
                _artifactWeaponDatas.Remove(weaponId);
            }
        }

        /// <summary>
        /// Returns true at the first weapon of this occupation's class that is complete or directly
        /// unlockable. GetWeaponCompleteKey applies the same test in the same order, so with
        /// unchanged state it returns that key instead, or -1.
        /// </summary>
        public bool IsWeaponProgressComplete(Occupation occupation)
        {
            for (int i = 0; i < _weaponKeys.Count; i++)
            {
                GodWeaponConfig config = GodWeaponConfig.Get(_weaponKeys[i]);


                if (config.Class == (int) occupation)
                {
                    if (_artifactWeaponDatas[_weaponKeys[i]].IsComplete ||
                        CheckDirectActive(config.OneKeyID, config.OneKeyNum))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public int GetWeaponCompleteKey(Occupation occupation)
        {
            for (int i = 0; i < _weaponKeys.Count; i++)
            {
                GodWeaponConfig config = GodWeaponConfig.Get(_weaponKeys[i]);

                if (config.Class == (int)occupation)
                {
                    if (_artifactWeaponDatas[_weaponKeys[i]].IsComplete ||
                        CheckDirectActive(config.OneKeyID, config.OneKeyNum))
                    {
                        return _weaponKeys[i];
                    }
                }
            }

            return -1;
        }
        #endregion

        #region 符文
        /// <summary>
        /// Suit counterpart of RefresWeaponData, with the same reset-or-add rule and the same
        /// list/dictionary pairing.
        /// </summary>
        public void RefresSuitData(int suitId, JsonData jsonData)
        {
            GodSuitConfig suitConfig = GodSuitConfig.Get(suitId);
            int[] taskId = new int[3] { suitConfig.TaskID1, suitConfig.TaskID2, suitConfig.TaskID3 };

            if (_suitKeys.Contains(suitId))
            {
                _artifactSuitDatas[suitId].Reset(jsonData, taskId);
            }
            else
            {
                _suitKeys.Add(suitId);
                _artifactSuitDatas.Add(suitId, new ProgressData(jsonData, taskId));
            }
        }

        public ProgressData GetSuitData(int suitId)
        {
            if (_suitKeys.Contains(suitId))
            {
                return _artifactSuitDatas[suitId];
            }

            return null;
        }

        public void RemoveSuitData(int suitId)
        {
            if (_suitKeys.Contains(suitId))
            {
                _suitKeys.Remove(suitId);
                _artifactSuitDatas.Remove(suitId);
            }
        }

        public bool IsSuitProgressComplete(Occupation occupation)
        {
            for (int i = 0; i < _suitKeys.Count; i++)
            {
                GodSuitConfig config = GodSuitConfig.Get(_suitKeys[i]);

                if (config.Class == (int)occupation)
                {
                    if (_artifactSuitDatas[_suitKeys[i]].IsComplete ||
                        CheckDirectActive(config.OneKeyID, config.OneKeyNum))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public int GetSuitCompeleteKey(Occupation occupation)
        {
            for (int i = 0; i < _suitKeys.Count; i++)
            {
                GodSuitConfig config = GodSuitConfig.Get(_suitKeys[i]);

                if (config.Class == (int)occupation)
                {
                    if (_artifactSuitDatas[_suitKeys[i]].IsComplete ||
                        CheckDirectActive(config.OneKeyID, config.OneKeyNum))
                    {
                        return _suitKeys[i];
                    }
                }
            }

            return -1;
        }
        #endregion

        /// <summary>
        /// Key 901 compares the player's VIP level with num. Keys 902 and 903 ask InventoryManager
        /// whether tokens 9001 and 9002 reach num. Any other key gives false.
        /// </summary>
        private bool CheckDirectActive(int key, int num)
        {
            switch (key)
            {
                //VIP特权解锁
                case 901:
                    return DataManager.Instance.PlayerData.PlayerVip >= num;
                case 902:
                    return InventoryManager.Instance.IsTokenEnough(9001, (ulong) num);
                case 903:
                    return InventoryManager.Instance.IsTokenEnough(9002, (ulong) num);
            }

            return false;
        }

        /// <summary>
        /// Empties the contents but keeps the containers, so the Refres methods can fill the same
        /// instance again.
        /// </summary>
        public void Clear()
        {
            IsLoadingData = false;
            _artifactWeaponDatas.Clear();
            _artifactSuitDatas.Clear();
            _weaponKeys.Clear();
            _suitKeys.Clear();
        }
    }
}
