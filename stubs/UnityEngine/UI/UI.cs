// Stand-in for UnityEngine.UI: the components the views use (Graphic, Image, RawImage, Selectable,
// Button, Toggle, InputField). State only; the host "clicks" and "types" through these members.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>Something drawn with a colour (white unless set).</summary>
    public class Graphic : MonoBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
    }

    public class Image : Graphic { }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
        public Graphic targetGraphic { get; set; }

        /// <summary>The target graphic as an Image; without one set, the Image on the same object.</summary>
        public Image image
        {
            get => targetGraphic as Image ?? GetComponent<Image>();
            set => targetGraphic = value;
        }
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }

        private bool isOnField;
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        /// <summary>Setting a different value fires onValueChanged.</summary>
        public bool isOn
        {
            get => isOnField;
            set
            {
                if (isOnField == value) return;
                isOnField = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class InputField : Selectable
    {
        private string textField = "";
        public bool readOnly { get; set; }
        public string text { get => textField; set => textField = value ?? ""; }
    }
}
