/*
 * Wraps a slider with a label and redraws the label whenever the value changes, whether it is set
 * from code through Value or moved by the user.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Cysharp.Text;

namespace IxvoVex.UI
{
    public class SliderItem : MonoBehaviour
    {
        public float Value { set
        {
            slider.value = value;
            Refresh();
        } }

        public string Text { set => label.text = value; }

        [SerializeField] private Slider slider;
        [SerializeField] private TextMeshProUGUI label;
        [SerializeField] private TypeId typeId;

        private enum TypeId
        {
            None,
            Percentage
        }

        private void Awake()
        {
            slider.onValueChanged.AddListener(OnValueChanged);
        }

        public void AddListener(UnityAction<float> action)
        {
            this.slider.onValueChanged.AddListener(action);
        }

        private void Refresh()
        {
            // With TypeId.None, the label keeps whatever was last assigned through Text.
            switch (typeId)
            {
                case TypeId.Percentage:
                    // The value is read as a fraction from 0 to 1 and floored, so 0.456 shows as
                    // 45 followed by a smaller percent sign.
                    Text = ZString.Format("{0}<size=75%> %", Math.Floor(slider.value * 100));
                    break;
            }
        }

        private void OnValueChanged(float value)
        {
            Refresh();
        }
    } 
}
