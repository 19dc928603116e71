/*
 * While the game is not paused and the primary mouse button is held, it casts a ray from the
 * camera through the pointer onto a plane through the object's current position, facing its
 * forward axis, and moves the object to the hit point. Because the plane is rebuilt at the current
 * position every frame, the object slides within its own plane.
 */
using elbeRo;
using elbeRo.General;
using UnityEngine;

/// <summary>
/// Simple helper component that will keep the transform on sync with the mouse/touch position
/// </summary>
[AddComponentMenu("CYVATRA/Gesture/TouchPlaneAlign")]
public class TouchPlaneAlign : CachedMonoBehaviour
{
    [SerializeField]
    private Camera usedCamera;

    protected override void Awake()
    {
        base.Awake();

        // NGUI's lookup for the camera rendering this object's layer replaces any camera assigned
        // in the inspector.
        usedCamera = NGUITools.FindCameraForLayer(this.gameObject.layer).GetComponent<Camera>();
    }

    protected virtual void Update()
    {
        if (CYVATRAGame.Paused)
            return;

        if (Input.GetMouseButton(0))
        {
            // Falls back to the main camera when the lookup gave none.
            var camera = usedCamera != null ? usedCamera : Camera.main;

            Vector3 mousePosition = Input.mousePosition;
            Ray ray = camera.ScreenPointToRay(mousePosition);

            float t;
            Plane playerPlane = new Plane(cachedTransform.forward, cachedTransform.position);

            // A ray parallel to the plane, or one whose hit lies behind its origin, fails the test
            // and leaves the object where it is.
            if (playerPlane.Raycast(ray, out t))
            {
                Vector3 point = ray.origin + ray.direction * t;
                cachedTransform.position = point;
            }
        }
    }
}
