/*
 * Moves background layers sideways in proportion to where the camera sits across this object's
 * BoxCollider2D. The effect applies only while the camera centre is inside that box. Each layer's
 * offset from the camera runs from _xLeft at the box's left edge to _xRight at its right edge.
 */
using UnityEngine;

[System.Serializable]
public class BackgroundParallax
{
    public GameObject go;
    public float _xLeft;
    public float _xRight;
}

public class FollowCamera : MonoBehaviour
{
    public BackgroundParallax[] backgroundParallaxes;

    Transform _cameraController;

    void Start()
    {
        _cameraController = FindObjectOfType<CameraController>().transform;
    }

    /// <summary>
    /// LateUpdate runs after CameraController has moved the camera in Update, so the layers follow
    /// the camera's final position for the frame.
    /// </summary>
    protected virtual void LateUpdate()
    {
        if (_cameraController == null) { return; }

        float w = GetComponent<BoxCollider2D>().size.x;
        float h = GetComponent<BoxCollider2D>().size.y;
        float offsetX = GetComponent<BoxCollider2D>().offset.x;
        float offsetY = GetComponent<BoxCollider2D>().offset.y;

        float top = transform.position.y + offsetY + h / 2.0f;
        float bottom = transform.position.y + offsetY - h / 2.0f;
        float left = transform.position.x + offsetX - w / 2.0f;
        float right = transform.position.x + offsetX + w / 2.0f;

        Transform cameraTransform = _cameraController.transform;

        if (cameraTransform.position.x > left && cameraTransform.position.x < right &&
            cameraTransform.position.y > bottom && cameraTransform.position.y < top)
        {
            // scaleX goes from 0 to 1 across the box. Example: w = 100 with the camera 25 units
            // from the left edge gives 0.25, and with _xLeft -4 and _xRight 4 the layer sits 2
            // units left of the camera.
            float scaleX = (cameraTransform.position.x - left) / w;

            for (int i = 0; i < backgroundParallaxes.Length; i++)
            {
                float posX = cameraTransform.position.x + backgroundParallaxes[i]._xLeft +
                            (backgroundParallaxes[i]._xRight - backgroundParallaxes[i]._xLeft) * scaleX;

                posX = Mathf.Round(posX * 16f) / 16f;
                // Rounded to 1/16 unit like the camera. Each layer keeps its own y, and z is
                // forced to 0.
                backgroundParallaxes[i].go.transform.position = new Vector3(posX, backgroundParallaxes[i].go.transform.position.y, 0f);
            }
        }
    }
}
