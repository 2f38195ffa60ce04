// A plain stand-in for Unity's UI, not Unity itself: only the members that src/ and example/ call.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Image : Component
    {
        float fill = 1;

        public float fillAmount
        {
            get => fill;
            set => fill = System.Math.Clamp(value, 0, 1);
        }
    }

    /// <summary>
    /// The host clicks it through onClick while it is shown.
    /// </summary>
    public class Button : Component
    {
        public readonly UnityEvent onClick = new UnityEvent();
    }
}
