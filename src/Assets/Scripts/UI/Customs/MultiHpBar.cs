/*
 * Draws a health bar stacked in layers, one color per layer. Progress is layer count times health
 * over max health; its whole part picks the front color, its fraction fills the front image, and
 * the back image takes the next lower color. Refresh only moves the target, while ReduceHp starts
 * a tween that Update advances each frame. Finity bars take their layer count from Init; other
 * types use one layer per color.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Customs
{
    public class MultiHpBar : MonoBehaviour
    {
        private HpType _hpType;

        [SerializeField]
        private Image _backImage;

        [SerializeField]
        private Image _frontImage;

        [SerializeField]
        private Color[] _colors;

        private int _hpLayerCount;

        private long _currentHp;

        private long _maxHp;

        private bool _activeHpImage;

        private int _colorIndex;

        private int ColorIndex
        {
            get { return _colorIndex; }
            set
            {
                // Finity bars keep negative indices, which RefreshColor wraps; other types stop at
                // zero. RefreshColor runs only when the index changes.
                if (_colorIndex != value)
                {
                    if (_hpType == HpType.Finity)
                    {
                        _colorIndex = value;
                    }
                    else
                    {
                        _colorIndex = value < 0 ? 0 : value;
                    }
                    RefreshColor();
                }
            }
        }

        public void Init(HpType type, int hpLayerCount, long currentHp, long maxHp, bool activeImage)
        {
            _hpType = type;
            _maxHp = maxHp;
            _startTween = false;

            if (_hpType == HpType.Finity)
            {
                _hpLayerCount = hpLayerCount;
            }
            else
            {
                // Non-finite bars use one layer per color and start on the layer that holds the
                // current health: at full health the last color, fully filled.
                _hpLayerCount = _colors.Length;
                float progress = (float)((double)_hpLayerCount * currentHp / maxHp);
                ColorIndex = Mathf.CeilToInt(progress) - 1;
                _frontImage.fillAmount = progress - ColorIndex;
            }

            Refresh(currentHp);
            // Init leaves no tween running: the shown progress jumps straight to the target just
            // computed.
            _currentProgress = _targetProgress;
            // Storing the opposite flag first makes ActiveHpImage see a change every time, so it
            // always either recolors or clears both images.
            _activeHpImage = !activeImage;
            ActiveHpImage(activeImage);
        }

        public void Refresh(long currentHp)
        {
            _currentHp = currentHp;
            // Computed in double, so there is no integer division and no long overflow; with 3
            // layers, 50 of 100 health gives 1.5.
            _targetProgress = (float)((double)_hpLayerCount * _currentHp / _maxHp);

        }

        public void ReduceHp(long hp)
        {
            // Ignored while the images are hidden. The speed is the remaining gap times this
            // frame's delta time, which is negative for damage.
            if (_activeHpImage)
            {
                _startTween = true;
                _currentHp = _currentHp - hp;
                Refresh(_currentHp);
                _tweenSpeed = (_targetProgress - _currentProgress) * Time.deltaTime;
            }
        }

        private float _targetProgress;

        private float _currentProgress;

        private bool _startTween;

        private float _tweenSpeed;
        void Update()
        {
            if (_startTween)
            {
                // Each frame adds the fixed step, then lerps toward the target by ten times the
                // frame time, which is about a sixth of the gap at 60 fps.
                _currentProgress += _tweenSpeed;
                _currentProgress = Mathf.Lerp(_currentProgress, _targetProgress, Time.deltaTime * 10);

                ColorIndex = Mathf.FloorToInt(_currentProgress);

                // The tween ends once progress drops below the target and then snaps onto it; a
                // heal leaves the target above progress, so the bar snaps on the next frame.
                if (_targetProgress > _currentProgress)
                {
                    _startTween = false;
                    _currentProgress = _targetProgress;
                    ColorIndex = Mathf.FloorToInt(_currentProgress);
                }

                _frontImage.fillAmount = _currentProgress - ColorIndex;
            }
        }

        private void RefreshColor()
        {
            if (_activeHpImage)
            {
                // Adding |index| times the color count makes the value non-negative before the
                // modulo: index -1 with 3 colors gives (-1+3)%3 = 2.
                int index = (_colorIndex + Mathf.Abs(_colorIndex) * _colors.Length) % _colors.Length;
                _frontImage.color = _colors[index];
                _backImage.color = _colors[(index - 1 + _colors.Length) % _colors.Length];
            }
        }

        public void ActiveHpImage(bool active)
        {
            if (_activeHpImage != active)
            {
                _activeHpImage = active;
                if (_activeHpImage)
                {
                    RefreshColor();
                }
                else
                {
                    _backImage.color = _frontImage.color = Color.clear;
                }
            }
        }
    }
}
