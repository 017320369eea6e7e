/*
 * Lays out one entry of the enhance scroll view: a caller supplies position, scale and a depth
 * value, and the item places itself and sets its sibling index so higher depth values draw later,
 * over lower ones. Clicks play the click sound, and subclasses can extend them.
 */
using Assets.Scripts.Audio;
using Assets.Scripts.General;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Customs.EnhanceScrollView
{
    public class EnhanceItem : MonoBehaviour
    {
        public EnhanceItem()
        {
            CurveOffSetIndex = 0;

            CenterOffSet = 0f;

            RealIndex = 0;
        }
        public int CurveOffSetIndex { get; set; }
        public int RealIndex { get; set; }
        public float CenterOffSet { get; set; }
        private Button _uButton;
        private Gradient _gradient;
        private Transform _cacheTransform;

        private void Awake()
        {
            _cacheTransform = transform;
            _gradient = GetComponent<Gradient>();
            _uButton = GetComponent<Button>();
            // Awake expects a Button and a Gradient on the same object; the listener calls the
            // virtual OnClickEnhanceItem.
            _uButton.onClick.AddListener(OnClickEnhanceItem);
        }

        public void UpdateScrollViewItems(float xValue, float depthCurveValue, int depthFactor, float itemCount, float yValue, float scaleValue)
        {
            // Z of both position and scale stays at 1 from Vector3One; only x and y are driven.
            Vector3 pos = GameConst.Vector3One;
            Vector3 scale = GameConst.Vector3One;
            pos.x = xValue;
            pos.y = yValue;
            _cacheTransform.localPosition = pos;
            SetItemDepth(depthCurveValue, depthFactor, itemCount);

            scale.x = scale.y = scaleValue;
            _cacheTransform.localScale = scale;

        }

        protected virtual void OnClickEnhanceItem()
        {
            MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(SoundList.Click);
        }

        protected void SetItemDepth(float depthCurveValue, int depthFactor, float itemCount)
        {
            // The curve value scales the item count into an index and is truncated: 0.45 with 5
            // items gives sibling index 2.
            _cacheTransform.SetSiblingIndex((int)(depthCurveValue * itemCount));
        }

        public void SetColor(Color topColor, Color bottomColor = new Color())
        {
            _gradient.SetColor(topColor, bottomColor);
        }
    }
}
