/*
 * Links one button to ButtonFlexControl. On Start it registers its red-dot type and shows or hides
 * its GameObject with each Flex broadcast; RemoveFlex undoes both.
 */
using Assets.Scripts.General;
using UnityEngine;

namespace Assets.Scripts.UI.RedDotTip
{
    public class FlexButton : MonoBehaviour
    {
        public RedDotType Type;

        private bool _init;

        private void Start()
        {
            // _init limits registration to once and makes RemoveFlex do nothing unless the button
            // has registered.
            if (!_init)
            {
                if (Type != RedDotType.None)
                {
                    // The type is registered with the default false state, so it adds no dot until
                    // something sets it.
                    MonoBehaviourSingleton<ButtonFlexControl>.Instance.SetRedDotTypeState(Type);
                }

                MonoBehaviourSingleton<ButtonFlexControl>.Instance.Flex += SetVisible;
                _init = true;
            }
        }

        private void SetVisible(bool visible)
        {
            gameObject.SetActive(visible);
        }

        public void RemoveFlex()
        {
            if (_init)
            {
                if (MonoBehaviourSingleton<ButtonFlexControl>.Instance.Flex != null)
                    MonoBehaviourSingleton<ButtonFlexControl>.Instance.Flex -= SetVisible;

                if (Type != RedDotType.None)
                {
                    MonoBehaviourSingleton<ButtonFlexControl>.Instance.SetReddotTypeStateDirty(Type);
                }

                _init = false;
            }
        }
    }
}
