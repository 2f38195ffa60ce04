using UnityEngine;

/// <summary>
/// Plays both animations together when clicked.
/// </summary>
public class TeddyLegoEasterEgg : MonoBehaviour
{
    [SerializeField] private Animation teddyAnimation;
    [SerializeField] private Animation lightAnimation;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnMouseDown() 
    {
        // Needs a collider on this object for OnMouseDown to fire.
        teddyAnimation.Play();
        lightAnimation.Play();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
