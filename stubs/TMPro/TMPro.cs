// Stand-in for TextMeshPro's TMP_Text/TextMeshProUGUI, TMP_InputField and TMP_Dropdown: the text,
// colour, input and option state the views read and write.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        private string textField = "";
        public virtual string text { get => textField; set => textField = value ?? ""; }
    }

    public class TextMeshProUGUI : TMP_Text { }

    /// <summary>The same text box as UnityEngine.UI.InputField.</summary>
    public class TMP_InputField : InputField { }

    public class TMP_Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public string text { get; set; }
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
        }

        private int valueField;
        public List<OptionData> options { get; set; } = new List<OptionData>();

        /// <summary>Kept within the options.</summary>
        public int value
        {
            get => valueField;
            set
            {
                valueField = options.Count == 0 ? value : Math.Clamp(value, 0, options.Count - 1);
            }
        }
    }
}
