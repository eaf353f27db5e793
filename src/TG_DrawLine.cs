using UnityEngine;

public class TG_DrawLine : MonoBehaviour
{
    [SerializeField] private GameObject linePrefab;
    [SerializeField] private float lineSize = 10;

    /// <summary>
    /// Creates a line under this object that spans from origin to destination, with its length set
    /// to their distance and lineSize as its thickness.
    /// </summary>
    public void DrawLineConnector(Vector3 origin, Vector3 destination)
    {
        Vector3 originVector = origin;
        Vector3 destinationVector = destination;

        GameObject nodeLine = Object.Instantiate(linePrefab, gameObject.transform);

        RectTransform trans = nodeLine.GetComponent<RectTransform>();

        float distance = Vector3.Distance(originVector, destinationVector);
        Vector2 direction = destinationVector - originVector;
        // This is super hacky but we cannot just set a RectTransform.position without manually converting it to local space, so
        // we just reset the position to localposition zero and then work from there
        trans.localPosition = Vector3.zero;
        trans.sizeDelta = new Vector2(distance, lineSize);
        // Vector2.Angle is unsigned (0..180), so the sign comes from the y order. Example:
        // direction (1,-1) gives 45, flipped to -45.
        float flip = destinationVector.y < originVector.y ? -1.0f : 1.0f;
        float angle = Vector2.Angle(Vector2.right, direction) * flip;
        var rot = trans.localRotation;
        rot.eulerAngles = new Vector3(rot.eulerAngles.x, rot.eulerAngles.y, angle);
        trans.localRotation = rot;
        nodeLine.GetComponent<SpriteRenderer>().size = new Vector2(distance, lineSize);
        nodeLine.SetActive(true);
    }
}
