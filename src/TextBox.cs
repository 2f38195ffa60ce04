/*
 * Keeps a single log text in which each new message goes above the earlier ones; Start posts the
 * opening message.
 */
using TMPro;
using UnityEngine;

public class TextBox : MonoBehaviour
{
    string currentText;

    [SerializeField] public static TextBox Instance;

    TMP_Text text;

    private void Awake()
    {
        if (Instance != null)
        {
            Debug.LogWarning("Can only have one textbox");
            // Only this component is removed, not the game object it sits on.
            Destroy(this);
            return;
        }

        Instance = this;
        text = GetComponent<TMP_Text>();
    }

    // Start is called before the first frame update
    void Start()
    {
        AddText("You are being rescued in 7 days. Survive by scavenging, and don't forget to sleep to regain energy.");
    }

    public void AddText(string text)
    {
        // Newest text goes first: adding "A" and then "B" shows "B\nA\n".
        currentText = text + "\n" + currentText;
        this.text.text = currentText;
    }
}
