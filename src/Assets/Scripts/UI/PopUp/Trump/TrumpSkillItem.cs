using Assets.Scripts.UI.Asynchronous;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.PopUp.Trump
{
    /// <summary>
    /// One skill row: name, icon and description.
    /// </summary>
    public class TrumpSkillItem : MonoBehaviour
    {
        [SerializeField]
        protected Text SkillName;
        [SerializeField]
        protected AsynchronousImage SkillIcon;
        [SerializeField]
        protected Text SkillDes;
    }
}
