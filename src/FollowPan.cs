/*
 * Moves a camera so a chosen target stays centred on screen. Each LateUpdate runs four steps in a
 * fixed order. First a smoothed aim point is moved toward the pending or current target. Then the
 * camera pans so that point sits at the viewport centre, clamped to world bounds and damped. Then
 * the field of view eases toward the zoom setting, and last the rotation eases toward a look-at or
 * the starting rotation. SetTargetSmooth queues a pending target, which SetTarget promotes once
 * the aim point comes within one unit of it. All steps read the same smoothed point and use the
 * time source chosen by ignoreTimeScale.
 */
using elbeRo;
using elbeRo.Extensions;
using elbeRo.General;
using elbeRo.UI.UGUI;
using UnityEngine;

[AddComponentMenu("CYVATRA/Camera/FollowPan")]
public class FollowPan : CachedMonoBehaviour
{
    [SerializeField]
    public float VelocityZoom;

    [SerializeField]
    public bool useLookAt;
    [SerializeField]
    public bool freezePosition;

    /// <summary>
    /// Z of the plane that the viewport corners are projected onto for clamping and gizmos;
    /// Plane(Vector3.back, d) is the plane z = d.
    /// </summary>
    [SerializeField]
    protected float planeZOrigin;

    /// <summary>
    /// When true, every panned position is pushed back inside GetWorldBounds before damping.
    /// </summary>
    public bool Restrict = true;
    [SerializeField]
    public float zoomDampingTime = 0.125f;
    [SerializeField]
    public float smoothTarget = 1.0f;
    [SerializeField]
    public bool ignoreTimeScale = true;
    /// <summary>
    /// SmoothDamp time for the pan; the small default makes the camera follow almost at once.
    /// </summary>
    [SerializeField]
    private float positionSmoothTime = 0.0125f;

    [HideInInspector]
    [SerializeField]
    public float forcedZoom = 1.0f;
    [SerializeField]
    private Vector3 initialPosition = new Vector3(0, 50, -74);

    public Transform Target { get; private set; }
    /// <summary>
    /// Pending target that the aim point is blending toward; it becomes Target when the blend
    /// arrives.
    /// </summary>
    public Transform NextTarget { get; private set; }

    protected Camera cachedCamera;
    /// <summary>
    /// Point the camera centres on and looks at; it follows NextTarget while one is pending,
    /// otherwise Target, otherwise the camera itself.
    /// </summary>
    private Vector3 smoothTargetPosition;
    protected Vector3 velocity = Vector3.zero;
    private Vector3 positionDampingVelocity;
    private Vector3 dampedPosition;
    protected Vector3 targetPosition;

    /// <summary>
    /// Multiplied by the frame delta to form the blend's smooth time, e.g. 1 at 60 fps gives about
    /// 0.0167 s.
    /// </summary>
    private float newTargetTime = 1.0f;
    private Vector3 smoothTargetUpdateVelocity = Vector3.zero;

    protected float originalFOV;
    protected Quaternion originalRotation;

    /// <summary>
    /// Requires a Camera on the same object; the recorded FOV and rotation are the baselines that
    /// zoom and look-at return to.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        cachedCamera = GetComponent<Camera>();

        cachedTransform.position = initialPosition;
        dampedPosition = targetPosition = cachedTransform.position;

        if (Target != null)
            targetPosition = Target.position;

        originalFOV = cachedCamera.fieldOfView;
        originalRotation = cachedTransform.rotation;
    }

    /// <summary>
    /// Running after Update lets the camera follow targets moved earlier in the same frame.
    /// </summary>
    private void LateUpdate()
    {
        UpdateCamera();
    }

    /// <summary>
    /// Starts the blend from the camera's own x and y at the target's depth, and re-seeds the
    /// damped position so the pan does not jump. A null target leaves nothing pending, so the next
    /// frame snaps the aim point to Target or the camera.
    /// </summary>
    public void SetTargetSmooth(Transform targetTransform, float time)
    {
        if (targetTransform)
        {
            smoothTargetPosition = cachedTransform.position;
            smoothTargetPosition.z = targetTransform.position.z;
        }
        dampedPosition = cachedTransform.position;
        NextTarget = targetTransform;
        newTargetTime = time;
    }

    private void UpdateCamera()
    {
        UpdateSmoothTargetTransitionPosition();
        UpdateFollowTargetPosition();
        UpdateZoom();
        UpdateLookAt();
    }

    private void UpdateSmoothTargetTransitionPosition()
    {
        var dt = GetCurrentDeltaTime();
        if (NextTarget)
        {
            // This SmoothDamp overload advances by Time.deltaTime, while the smooth time itself
            // scales with the frame length.
            smoothTargetPosition = Vector3.SmoothDamp(smoothTargetPosition, NextTarget.position, ref smoothTargetUpdateVelocity,
                                                      newTargetTime * dt);

            var distance = (smoothTargetPosition - NextTarget.position).sqrMagnitude;
            // Squared distance below 1 means within one world unit; promotion keeps the current
            // useLookAt, and the velocity is cleared so the next blend starts from rest.
            if (distance < 1)
            {
                SetTarget(NextTarget, useLookAt);
                NextTarget = null;
                smoothTargetUpdateVelocity = Vector3.zero;
            }
        }
        else if (Target)
            smoothTargetPosition = Target.position;
        else
            smoothTargetPosition = cachedTransform.position;
    }

    /// <summary>
    /// The default rect starts at the origin and extends to float.MaxValue, so in practice only x
    /// and y below zero are clamped; subclasses supply real bounds.
    /// </summary>
    protected virtual Rect GetWorldBounds()
    {
        return new Rect(0, 0, float.MaxValue, float.MaxValue);
    }

    private void UpdateFollowTargetPosition()
    {
        var dt = GetCurrentDeltaTime();

        if (Target || NextTarget)
        {
            if (!freezePosition)
            {
                // The aim point's viewport depth gives the world point at screen centre at that
                // same depth; shifting the camera by the gap between them puts the aim point at
                // the centre.
                var viewport = cachedCamera.WorldToViewportPoint(smoothTargetPosition);
                var delta = smoothTargetPosition - cachedCamera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, viewport.z));

                var in1 = cachedTransform.position + delta;
                targetPosition = new Vector3(in1.x, in1.y, cachedTransform.position.z);

                targetPosition.z = initialPosition.z;  // Force camx initial z-axis position

                if (Restrict)
                    targetPosition = ClampPosition(cachedCamera, targetPosition, GetWorldBounds());

                // Damps from the stored dampedPosition rather than the transform, with an explicit
                // delta so unscaled time is honoured.
                dampedPosition = Vector3.SmoothDamp(dampedPosition, targetPosition, ref positionDampingVelocity, positionSmoothTime, Mathf.Infinity, dt);
                cachedTransform.position = dampedPosition;
            }
        }
    }

    private void UpdateZoom()
    {
        // The velocity starts at zero each frame, so every step is computed as if from rest; e.g.
        // FOV 60 with forcedZoom 1.5 eases toward 40.
        var unused = 0.0f;
        var dt = GetCurrentDeltaTime();
        var targetFov = originalFOV / forcedZoom;
        float newFov = Mathf.SmoothDamp(cachedCamera.fieldOfView, targetFov, ref unused, zoomDampingTime, Mathf.Infinity, dt);
        cachedCamera.fieldOfView = newFov;
    }

    private void UpdateLookAt()
    {
        var lookAt = originalRotation;
        var dt = GetCurrentDeltaTime();
        // Slerp with t = dt closes that fraction of the remaining angle per frame, about 1/60 at
        // 60 fps; a subclass returning false leaves the rotation untouched.
        if (ComputeLookAt(ref lookAt))
            cachedTransform.rotation = Quaternion.Slerp(cachedTransform.rotation, lookAt, dt);
    }

    private float GetCurrentDeltaTime()
    {
        return ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
    }

    protected virtual bool ComputeLookAt(ref Quaternion lookAt)
    {
        if (useLookAt)
            lookAt = Quaternion.LookRotation(smoothTargetPosition - cachedTransform.position, Vector3.up);
        else
            lookAt = originalRotation;
        return true;
    }

    /// <summary>
    /// Static scratch buffer shared by every instance and refilled on each CheckBounds call.
    /// </summary>
    private static Vector3[] vertices = new Vector3[4];

    private Vector3 ClampPosition(Camera camera, Vector3 targetPosition, Rect worldBounds)
    {
        var offset = Vector3.zero; ;
        var moveToNewTargetPosition = CheckBounds(camera, targetPosition, planeZOrigin, worldBounds, out offset);
        if (moveToNewTargetPosition)
            targetPosition += offset;
        return targetPosition;
    }

    /// <summary>
    /// Temporarily moves the camera to the candidate position, casts the four viewport corner rays
    /// onto the plane z = origin, and restores the position before returning. The axis-aligned
    /// extents of the hits are compared with the bounds. For example, a left bound of 0 with minX =
    /// -5 gives offset.x = +5. A view wider than the bounds gets both a left and a right push,
    /// which partly cancel.
    /// </summary>
    private static bool CheckBounds(Camera targetCamera, Vector3 targetPosition, float origin, Rect worldBounds, out Vector3 offset)
    {
        offset = Vector3.zero;

        var worldPoints = worldBounds.GetWorldPoints(new Vector3(0, 0, origin), Quaternion.identity, Vector3.one);
        // Draws the bounds as a red outline in the scene view on each call.
        for (var i = 0; i < 4; i++)
            Debug.DrawLine(worldPoints[i], worldPoints[(i + 1) % 4], Color.red);

        var groundPlane = new Plane(Vector3.back, origin);

        var oldCameraPosition = targetCamera.transform.position;
        targetCamera.transform.position = targetPosition;

        var tr = targetCamera.ViewportPointToRay(new Vector3(1, 1, 0));
        var tl = targetCamera.ViewportPointToRay(new Vector3(0, 0, 0));
        var br = targetCamera.ViewportPointToRay(new Vector3(1, 0, 0));
        var bl = targetCamera.ViewportPointToRay(new Vector3(0, 1, 0));

        var distance = 0.0f;
        groundPlane.Raycast(tr, out distance);
        var worldPointTr = tr.GetPoint(distance);

        groundPlane.Raycast(tl, out distance);
        var worldPointTl = tl.GetPoint(distance);

        groundPlane.Raycast(br, out distance);
        var worldPointBr = br.GetPoint(distance);

        groundPlane.Raycast(bl, out distance);
        var worldPointBl = bl.GetPoint(distance);

        // Only the min and max of these points are used, so which corner each variable actually
        // holds does not change the result.
        vertices[0] = worldPointTl;
        vertices[1] = worldPointBl;
        vertices[2] = worldPointTr;
        vertices[3] = worldPointBr;

        // Extracts bounds
        float minX = float.MaxValue;
        float maxX = float.MinValue;
        float minY = float.MaxValue;
        float maxY = float.MinValue;

        for (int i = 0; i < 4; i++)
        {
            minX = Mathf.Min(minX, vertices[i].x);
            maxX = Mathf.Max(maxX, vertices[i].x);
            minY = Mathf.Min(minY, vertices[i].y);
            maxY = Mathf.Max(maxY, vertices[i].y);
        }

        float left = worldBounds.xMin;
        float right = worldBounds.xMax;
        float bottom = worldBounds.yMin;
        float top = worldBounds.yMax;
        // if we're partially out of bounds then we'll try to stay at the map edge
        if (left > minX) offset.x += left - minX;
        if (right < maxX) offset.x += right - maxX;
        if (bottom > minY) offset.y += bottom - minY;
        if (top < maxY) offset.y += top - maxY;

        targetCamera.transform.position = oldCameraPosition;
        return offset.sqrMagnitude > 0;
    }

    /// <summary>
    /// Draws the current frustum corner rays and their footprint on the plane, plus the aim point.
    /// It fetches the camera lazily because in edit mode Awake has not run.
    /// </summary>
    protected virtual void OnDrawGizmos()
    {
        if (!cachedCamera)
            cachedCamera = GetComponent<Camera>();

        var groundPlane = new Plane(Vector3.back, planeZOrigin);

        var tr = cachedCamera.ViewportPointToRay(new Vector3(1, 1, 0));
        var tl = cachedCamera.ViewportPointToRay(new Vector3(0, 0, 0));
        var br = cachedCamera.ViewportPointToRay(new Vector3(1, 0, 0));
        var bl = cachedCamera.ViewportPointToRay(new Vector3(0, 1, 0));

        var distance = 0.0f;
        groundPlane.Raycast(tr, out distance);
        var worldPointTr = tr.GetPoint(distance);

        groundPlane.Raycast(tl, out distance);
        var worldPointTl = tl.GetPoint(distance);

        groundPlane.Raycast(br, out distance);
        var worldPointBr = br.GetPoint(distance);

        groundPlane.Raycast(bl, out distance);
        var worldPointBl = bl.GetPoint(distance);

        Debug.DrawLine(cachedCamera.transform.position, worldPointTr, Color.blue);
        Debug.DrawLine(cachedCamera.transform.position, worldPointTl, Color.blue);
        Debug.DrawLine(cachedCamera.transform.position, worldPointBr, Color.blue);
        Debug.DrawLine(cachedCamera.transform.position, worldPointBl, Color.blue);
        Debug.DrawLine(new Vector3(worldPointBl.x, worldPointBl.y, worldPointBl.z), new Vector3(worldPointTr.x, worldPointTr.y, worldPointTr.z), Color.blue);
        Debug.DrawLine(new Vector3(worldPointTr.x, worldPointTr.y, worldPointTr.z), new Vector3(worldPointBr.x, worldPointBr.y, worldPointBr.z), Color.blue);
        Debug.DrawLine(new Vector3(worldPointBr.x, worldPointBr.y, worldPointBr.z), new Vector3(worldPointTl.x, worldPointTl.y, worldPointTl.z), Color.blue);
        Debug.DrawLine(new Vector3(worldPointTl.x, worldPointTl.y, worldPointTl.z), new Vector3(worldPointBl.x, worldPointBl.y, worldPointBl.z), Color.blue);

        Gizmos.DrawSphere(smoothTargetPosition, 0.25f);
        Gizmos.DrawLine(this.transform.position, smoothTargetPosition);
    }

    /// <summary>
    /// Switches immediately, drops any pending target and re-seeds damping from the current
    /// position; a null useLookAt keeps the existing flag.
    /// </summary>
    public virtual void SetTarget(Transform t, bool? useLookAt = null)
    {
        Target = t;
        NextTarget = null;
        dampedPosition = cachedTransform.position;
        if (useLookAt.HasValue)
            this.useLookAt = useLookAt.Value;
    }
}
