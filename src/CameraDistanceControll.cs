/*
 * At Start, widens the camera's field of view by how much narrower the screen is than the canvas
 * reference aspect, clamped to the min/max range.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraDistanceControll : MonoBehaviour
{
    public float minFieldOfView = 40f;
    public float maxFieldOfView = 55f;

    [SerializeField] private CanvasScaler canvasScaler;

    void Start()
    {
        float defaultAspect = canvasScaler.referenceResolution.x / canvasScaler.referenceResolution.y;
        float currentAspect = (float)Screen.width / Screen.height;
        Camera mainCamera = GetComponent<Camera>();
        // E.g. reference 1920x1080 (1.78) on a 4:3 screen (1.33): 40 + 0.25 * 40 = 50; wider
        // screens give less than 40 and clamp to it.
        float fov = minFieldOfView + ((defaultAspect - currentAspect) / defaultAspect) * minFieldOfView;
        mainCamera.fieldOfView = Mathf.Clamp(fov, minFieldOfView, maxFieldOfView);
    }

   
}
