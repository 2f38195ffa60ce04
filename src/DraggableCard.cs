using UnityEngine;

/// <summary>
/// Holds no behaviour; dragging is done by DragSystem.
/// </summary>
public class DraggableCard : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
