/*
 * Keeps one scene-wide card manager whose template prefab is cloned to build card objects.
 * CreateCard reads the static Instance, so Awake must have run first.
 */
using UnityEngine;

public class CardManager : MonoBehaviour
{
    public CardTemplate templateCard;
    public static CardManager Instance;

    private void Awake()
    {
        if (Instance != null)
        {
            Debug.LogError("Only one card manager can exist");
            return;
        }

        Instance = this;
    }

    public static CardTemplate CreateCard(ScriptableCard card)
    {
        // The clone starts at the world origin; callers such as HandSystem.PlaceCards move it into
        // place afterwards.
        var obj = Instantiate(Instance.templateCard.gameObject, Vector3.zero, Quaternion.identity);
        var template = obj.GetComponent<CardTemplate>();
        template.UpdateValues(card);
        return template;

    }
}
