/*
 * Shows an info text while the mouse is over this object's collider, moving it with the cursor at
 * a fixed offset every frame, and hides it when the mouse leaves.
 */
using UnityEngine;

public class HoverText : MonoBehaviour
{
    [SerializeField] private Transform infoText;
    [SerializeField] private Vector2 offset;
    private void OnMouseOver()
    {
        infoText.gameObject.SetActive(true);
        Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        infoText.position = mousePos + offset;
    }

    private void OnMouseExit()
    {
        infoText.gameObject.SetActive(false);
    }

}
