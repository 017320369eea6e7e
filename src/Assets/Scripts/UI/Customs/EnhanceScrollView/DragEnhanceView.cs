/*
 * Declares an EventTrigger subtype with no members of its own, so it behaves exactly like
 * EventTrigger.
 */
using Assets.Scripts.UI.Customs.EnhanceScrollView;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scripts.UI.Customs.EnhanceScrollView
{
    public class DragEnhanceView : EventTrigger
    {
    }
}
