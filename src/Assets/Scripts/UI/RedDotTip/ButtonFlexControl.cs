/*
 * Singleton that holds the folded or expanded state of a group of flexible buttons, plus one
 * combined red dot. Setting FlexOut broadcasts visibility through Flex. While folded, it shows
 * TotalRedDot if any tracked red-dot type is on. FlexButton components register their type here
 * and subscribe to Flex.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.General;
using Assets.Scripts.Tutorial;

namespace Assets.Scripts.UI.RedDotTip
{
    public class ButtonFlexControl : MonoBehaviourSingleton<ButtonFlexControl>
    {
        public Action<bool> Flex;

        public Action<bool> TotalRedDot;

        /// <summary>
        /// The group starts expanded.
        /// </summary>
        private bool _flexOut = true;

        /// <summary>
        /// Tracked red-dot types, each with whether it currently shows a dot.
        /// </summary>
        private Dictionary<RedDotType, bool> _redDotStates = new Dictionary<RedDotType, bool>();

        public bool FlexOut
        {
            get { return _flexOut; }
            set
            {
                _flexOut = value;
                FlexBtn(_flexOut);
                // When expanded, the combined dot is always hidden; when folded, it reflects all
                // tracked types.
                if (_flexOut)
                {
                    SetTotalRetDot(false);
                }else 
                {   
                    SetTotalRetDot(GetTotalRedDot());
                }
            }
        }

        public bool BtnIsFlexOut(UnlockCheckType type)
        {
            // The first config entry whose CtrlType matches decides. Entries with Pos 0 are
            // visible only when expanded; others stay visible. A type with no entry counts as
            // visible.
            foreach (var item in SysOpenLvConfig.GetDictionary())
            {
                if (item.Value.CtrlType == (int)type)
                {
                    return _flexOut || item.Value.Pos != 0;
                }
            }
            return true;
        }

        private void FlexBtn(bool visible)
        {
            if (Flex != null)
            {
                Flex(visible);
            }
        }

        private void SetTotalRetDot(bool visible)
        {
            if (TotalRedDot != null)
            {
                TotalRedDot(visible);
            }
        }

        /// <summary>
        /// 设置需要需要加入检查队列的UI的状态
        /// </summary>
        /// <param name="type"></param>
        /// <param name="visible"></param>
        public void SetRedDotTypeState(RedDotType type, bool visible = default(bool))
        {
            // Adds unknown types and overwrites known ones. Visible defaults to false, so
            // registering alone adds no dot.
            if (!ContainRedDotType(type))
            {
                _redDotStates.Add(type, visible);
            }
            else
            {
                _redDotStates[type] = visible;
            }

            // The combined dot is recomputed only while folded, since expanding keeps it hidden.
            if (!_flexOut)
            {
                SetTotalRetDot(GetTotalRedDot());
            }
        }

        /// <summary>
        /// Drops the type completely, so it no longer counts toward the combined dot, which is
        /// recomputed while the bar is folded.
        /// </summary>
        public void SetReddotTypeStateDirty(RedDotType type)
        {
            if (ContainRedDotType(type))
                _redDotStates.Remove(type);
            if (!_flexOut)
                SetTotalRetDot(GetTotalRedDot());
        }

        public bool ContainRedDotType(RedDotType type)
        {
            return _redDotStates.ContainsKey(type);
        }

        public bool GetTotalRedDot()
        {
            // Returns true as soon as any tracked type is on; an empty dictionary gives false.
            foreach (var item in _redDotStates)
            {
                if (item.Value)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
