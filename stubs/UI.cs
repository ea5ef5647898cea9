/* Stand-in for Unity's UnityEngine.UI: the toggles, images and texts that the scripts look up. */
using System;

namespace UnityEngine.UI
{
    /* onValueChanged, wired by the level, fires when isOn changes */
    public class Toggle : Component
    {
        private bool on = true;
        /// <summary>
        /// Unity's onValueChanged passes the new value; this Action passes none.
        /// </summary>
        public Action onValueChanged;

        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value)
                    return;
                on = value;
                onValueChanged?.Invoke();
            }
        }
    }

    public class Image : Component
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Text : Component
    {
        public string text = "";
    }
}
