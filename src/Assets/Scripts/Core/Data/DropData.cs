/*
 * Rolls one drop: with probability _rate it returns a count from _min up to but not including
 * _max, otherwise 0.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Player;
using Assets.Scripts.General;
using CodeStage.AntiCheat.ObscuredTypes;
using LitJson;
using UnityEngine;

namespace Assets.Scripts.Core.Data
{
    public class DropData
    {
        private readonly float _rate;//掉落概率
        private readonly int _min;//数量范围的下限（包括）
        private readonly int _max;//数量范围的上限（不包括）

        public DropData(float rate, int min, int max)
        {
            _rate = rate;
            _min = min;
            _max = max;
        }
        /// <summary>获取掉落的数量</summary>
        public int GetDropNum()
        {
            // Rate 0.3 with min 1 and max 4 gives a 30% chance of 1, 2 or 3 and otherwise 0. A
            // rate of 0 always gives 0.
            return Random.Range(0f, 1f) < _rate ? Random.Range(_min, _max) : 0;
        }
    }
}
