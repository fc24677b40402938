using UnityEngine;

/// <summary>
/// On a mouse press, hands the object under the pointer to every listener, or null where there is
/// none.
/// </summary>
public class InputHandler : MonoBehaviour
{
    public delegate void InteractionEvent(GameObject interactedGameObject);
    public static event InteractionEvent Interaction;

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Collider2D hit = Physics2D.OverlapPoint(point);

            if (Interaction != null)
            {
                Interaction(hit != null ? hit.gameObject : null);
            }
        }
    }
}
