/*
 * Declares an empty MonoBehaviour component in the enhance scroll view namespace.
 */
using UnityEngine;

namespace Assets.Scripts.UI.Customs.EnhanceScrollView
{
    public class EnhanceScrollView : MonoBehaviour
    {
    }
}
