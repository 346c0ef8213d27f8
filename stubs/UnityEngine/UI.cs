// Stand-in for Unity's UI and events (engine stub; draws nothing): texts, images, buttons, toggles in
// groups and sliders keep their state and call their listeners as the inspector wires them.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction a in calls.ToArray()) Engine.Guard(() => a());
        }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> a in calls.ToArray()) Engine.Guard(() => a(arg0));
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class ToggleGroup : MonoBehaviour
    {
        internal List<Toggle> toggles = new List<Toggle>();
        public bool allowSwitchOff;
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool state;
        ToggleGroup inGroup;

        public ToggleGroup group
        {
            get { return inGroup; }
            // A toggle that joins a group while already on leaves the group's other toggles as
            // they are, whereas Unity switches them off.
            set
            {
                inGroup?.toggles.Remove(this);
                inGroup = value;
                value?.toggles.Add(this);
            }
        }

        // In a group (while the toggle is enabled and active) switching one on switches the others off,
        // and the last one on stays on unless the group allows none.
        public bool isOn
        {
            get { return state; }
            set
            {
                if (state == value) return;
                bool grouped = inGroup != null && enabled && gameObject.activeInHierarchy;
                if (grouped && !value && !inGroup.allowSwitchOff && !inGroup.toggles.Exists(t => t != this && t.state)) return;
                state = value;
                if (grouped && value)
                    foreach (Toggle t in inGroup.toggles.ToArray()) if (t != this) t.isOn = false;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        /// <summary>
        /// These are plain fields, so changing the range or wholeNumbers leaves value as it is,
        /// whereas Unity's slider clamps and rounds its value again.
        /// </summary>
        public float minValue, maxValue = 1;
        public bool wholeNumbers;
        float current;

        public float value
        {
            get { return current; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (wholeNumbers) v = (float)Math.Round(v);
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}
