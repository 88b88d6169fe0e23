using UnityEngine;

public class ParentGizmosDrawer : MonoBehaviour
{
    public Transform subObject; // Assign the subobject in Inspector

    /// <summary>
    /// Editor-only: while selected, marks the sub-object with a red sphere and links it to this
    /// object.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        if (subObject != null)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawSphere(subObject.position, 0.1f);

            // Draw a line between parent and subobject
            Gizmos.color = Color.blue;
            Gizmos.DrawLine(transform.position, subObject.position);
        }
    }
}
