// A plain stand-in for TextMeshPro, not TextMeshPro itself: only the members that src/ and example/ call.
using UnityEngine;

namespace TMPro
{
    public abstract class TMP_Text : Component
    {
        public string text;
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
