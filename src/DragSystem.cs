/*
 * Runs mouse interaction with cards every frame. It enlarges the card under the cursor, makes a
 * held card follow the mouse and previews an action's time cost over a drop area. On release it
 * plays the card on that area or snaps it back. Hover and drag are kept apart: grabbing clears the
 * hover, and a new hover starts only while nothing is held. Cards need a 2D collider on cardLayer
 * and a first child holding their visuals; the static dragging flag exposes whether a card is
 * held.
 */
using UnityEngine;

public class DragSystem : MonoBehaviour
{
    [SerializeField] private LayerMask dropLayer;
    [SerializeField] private LayerMask cardLayer;
    /// <summary>
    /// Scales the drop-area search box, whose base size is the dragged card's local scale in world
    /// units.
    /// </summary>
    [SerializeField] private float colliderSizeMultiplier = 1;
    [SerializeField] private HandSystem handSystem;
    /// <summary>
    /// World position that the hovered card's visuals jump to.
    /// </summary>
    [SerializeField] private Vector2 hoverPlacement;
    [SerializeField] private float scaleChange;

    private Transform dragObject;
    private Vector2 cardOffset;
    private Vector2 startPosition;

    private Vector3 hoverStartScale;
    private Vector3 hoverStartLocalPosition;
    private Transform hoverObject;

    public static bool dragging;
    // Start is called before the first frame update
    void Start()
    {
    }

    private void DoHover(Transform obj)
    {
        hoverObject = GetComponent<Collider>().transform.GetChild(0);
        hoverStartLocalPosition = hoverObject.position;
        hoverObject.position = hoverPlacement;

        hoverStartScale = hoverObject.localScale;
        hoverObject.localScale = hoverStartScale * scaleChange;
    }

    private void HoverEffect()
    {
        //If is not hovering anything and is not dragging anything
        //Find card under mouse
        if (hoverObject == null && dragObject == null)
        {
            // Finds the card collider at the cursor in world space. Only the first child moves and
            // scales, so the collider on the parent stays in place and keeps the card under the
            // cursor.
            var hit = Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition), cardLayer);

            if (hit)
            {
                hoverObject = hit.transform.GetChild(0);

                // The local position is saved even though the world position is set next.
                // StopHover restores the local position, so the visuals return to their place
                // relative to the card.
                hoverStartLocalPosition = hoverObject.localPosition;
                hoverObject.position = hoverPlacement;

                hoverStartScale = hoverObject.localScale;
                hoverObject.localScale = hoverStartScale * scaleChange;

            }
        }
        //if already hovering an object
        else if (hoverObject != null)
        {
            
            var hit = Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition), cardLayer);
            // Hover ends as soon as the cursor leaves the card or rests on another one. With no
            // hit, the null-conditional gives null, which never equals the hovered child.
            if (hoverObject != hit?.transform.GetChild(0))
            {
                StopHover();
            }
        }
    }

    void StopHover()
    {
        if (hoverObject == null)
        {
            return;
        }

        hoverObject.localPosition = hoverStartLocalPosition;
        hoverObject.localScale = hoverStartScale;
        hoverObject = null;
    }

    private bool TryGrabCard()
    {
        Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        var hit = Physics2D.OverlapPoint(mousePos, cardLayer);

        //If not hovering over a card return
        if (hit != null)
        {
            // The hovered visuals are restored before dragging so the card is not carried
            // enlarged. The offset keeps the grab point under the cursor: grabbing 0.2 right of
            // the centre keeps the centre 0.2 left of the mouse.
            StopHover();
            dragObject = hit.transform;
            startPosition = dragObject.position;
            cardOffset = startPosition - mousePos;
            dragging = true;
            return true;
        }

        return false;
    }

    private void ReleaseCard()
    {
        //If is not dragging anything return
        if (dragObject == null)
        {
            return;
        }

        // A release over a drop area snaps the card there, runs the action, removes the card from
        // the hand, lays out the hand again and destroys the card object.
        DropArea hit = DropAreaMouseOver();
        if (hit != null)
        {
            dragObject.position = hit.transform.position;
            var card = dragObject.GetComponent<CardTemplate>();
            // With no player manager in the scene the action is skipped, but the card is still
            // used up.
            if (PlayerManager.Instance != null)
            {
                card.HideTime();
                hit.DoAction(card.scriptableCard);
            }
            
            if (!handSystem.TryRemoveCard(card, out var cards))
            {
                Debug.Log("Card could not be removed");
            }
            // The card is removed before PlaceCards, so the spent card stays out of the new
            // layout.
            handSystem.PlaceCards();
            card.Destroy();
        }
        else
        {
            // A missed drop returns the card to where the grab began.
            dragObject.position = startPosition;
        }
        dragging = false;
        dragObject = null;
    }

    private DropArea DropAreaMouseOver()
    {
        DropArea hitObject = null;
        Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // The box is centred on the cursor and sized by the card's local scale times the
        // multiplier. Scale 1 and multiplier 1 give a box from mouse minus 0.5 to mouse plus 0.5;
        // only one collider found there is used.
        var hit = Physics2D.OverlapArea(mousePos - colliderSizeMultiplier * (Vector2)dragObject.localScale / 2, mousePos + colliderSizeMultiplier * (Vector2)dragObject.localScale / 2, dropLayer);

        if (hit != null)
        {
            hitObject = hit.GetComponent<DropArea>();
        }

        return hitObject;
    }

    // Update is called once per frame
    void Update()
    {
        HoverEffect();

        //If mouse is clicked
        if (Input.GetMouseButtonDown(0))
        {
            TryGrabCard();
        }
        //If mouse is realeased
        else if (Input.GetMouseButtonUp(0))
        {
            ReleaseCard();
        }

        //If dragging a card
        if (dragObject != null)
        {
            // This also runs in the frame of the grab, so the card follows the cursor at once.
            // After a release, dragObject is null and the block is skipped.
            Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            dragObject.position = pos + cardOffset;

            // The time preview follows whichever drop area is under the card each frame and is
            // hidden when there is none.
            DropArea dropArea = DropAreaMouseOver();
            if (dropArea != null)
            {
                var template = dragObject.GetComponent<CardTemplate>();

                template.ShowTime(dropArea.action);
            }
            else
            {
                var template = dragObject.GetComponent<CardTemplate>();
                template.HideTime();
            }
        }
    }
}
