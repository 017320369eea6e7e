/*
 * Keeps an integer between a minimum and a maximum for a quantity picker with an InputField.
 * Buttons jump to a bound or step by a fixed amount, and typed text is parsed and clamped. Every
 * accepted change rewrites the field and raises OnNumberChange.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Customs
{
    [Serializable]
    public class NumberBar : MonoBehaviour
    {
        public event Action OnNumberChange;
        private int _currentAmount;
        private int _maxAmount;
        private int _minAmount;
        private int _addAmount;

        [SerializeField]
        private InputField _inputField;

        public void Init(int num, int max, int min = 1, int add = 1)
        {
            // Max is raised to at least 1 before num is clamped, so Init(0, 0) yields 1.
            max = Math.Max(1, max);
            _currentAmount = Mathf.Clamp(num, min, max);
            _maxAmount = max;
            _minAmount = min;
            _addAmount = add;
            Refresh();
        }

        public int GetAmount()
        {
            return _currentAmount;
        }

        public void Min()
        {
            // Min, Max and the step methods do nothing when the value already sits at the bound,
            // so no event fires.
            if (_currentAmount > _minAmount)
            {
                _currentAmount = _minAmount;
                Refresh();
            }
        }

        public void Max()
        {
            if (_currentAmount < _maxAmount)
            {
                _currentAmount = _maxAmount;
                Refresh();
            }
        }

        public void Minus()
        {
            if (_currentAmount > _minAmount)
            {
                // A step never passes the bound: at 3, with minimum 1 and step 5, the result is 1.
                _currentAmount = Mathf.Max(_minAmount, _currentAmount - _addAmount);
                Refresh();
            }
        }

        public void LongMinus()
        {
            // Same stepping as Minus.
            if (_currentAmount > _minAmount)
            {
                _currentAmount = Mathf.Max(_minAmount, _currentAmount - _addAmount);
                Refresh();
            }
        }

        public void Plus()
        {
            if (_currentAmount < _maxAmount)
            {
                _currentAmount = Mathf.Min(_maxAmount, _currentAmount + _addAmount);
                Refresh();
            }
        }

        public void LongPlus()
        {
            // Same stepping as Plus.
            if (_currentAmount < _maxAmount)
            {
                _currentAmount = Mathf.Min(_maxAmount, _currentAmount + _addAmount);
                Refresh();
            }
        }

        private void Refresh()
        {
            _inputField.text = _currentAmount.ToString();
            if (OnNumberChange != null)
            {
                OnNumberChange();
            }
        }

        public void OnInputEnd()
        {
            // Empty or unparsable text, including numbers beyond int range, is left as typed and
            // raises no event.
            if (string.IsNullOrEmpty(_inputField.text)) return;
            int value;
            if (!Int32.TryParse(_inputField.text, out value)) return;
            _currentAmount = value;
            // Negative input counts by its magnitude before clamping, so "-7" with a range of 1 to
            // 5 becomes 5.
            _currentAmount = Mathf.Clamp(Mathf.Abs(_currentAmount), _minAmount, _maxAmount);
            Refresh();
        }


        public void OnInputValueChange()
        {
            // A number below the minimum may still be growing digit by digit ("1" on the way to
            // "15" with a minimum of ten), so it is left for OnInputEnd.
            int value;
            if (Int32.TryParse(_inputField.text, out value) && Mathf.Abs(value) < _minAmount) return;
            OnInputEnd();
        }

    }
}
