using UnityEngine;

/// <summary>
/// One background layer that scrolls along y and repeats every `length` units from where it
/// started.
/// </summary>
public class ParallaxLayer : MonoBehaviour
{
    public float length = 720f;

    private Transform localTransform;
    private Vector3 initialPos;

    void Awake()
    {
        localTransform = transform;
        initialPos = localTransform.localPosition;
    }

    /// <summary>
    /// Moves the layer by offset along y, keeping it within length above its starting position;
    /// e.g. with length 720 a layer 715 above its start moved by 10 ends 5 above it.
    /// </summary>
    public void PefromOffset(float offset)
    {
        Vector3 pos = localTransform.localPosition;
        float y = (pos.y - initialPos.y + offset) % length;
        if (y < 0)
        {
            y += length;
        }
        pos.y = initialPos.y + y;
        localTransform.localPosition = pos;
    }
}
