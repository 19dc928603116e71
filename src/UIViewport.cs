/*
 * Fits this camera's viewport to the screen rectangle between two world-space markers, as seen
 * through sourceCamera, every LateUpdate. The camera is disabled while topLeft is inactive in the
 * hierarchy.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[RequireComponent(typeof(Camera))]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;

	void Start ()
	{
		mCam = GetComponent<Camera>();

		if (sourceCamera == null)
			sourceCamera = Camera.main;
	}
	void LateUpdate()
	{
		if (topLeft != null && bottomRight != null)
		{
			if (topLeft.gameObject.activeInHierarchy == true)
			{
				Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
				Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);
				// With a 1000x500 screen, tl at (100,400) and br at (300,100), the rect is (0.1,
				// 0.2, 0.2, 0.6), so size becomes fullSize * 0.6.
				Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height,
					(br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);

				float size = fullSize * rect.height;

				if (rect != mCam.rect)
					mCam.rect = rect;

				if (mCam.orthographicSize != size)
					mCam.orthographicSize = size;

				mCam.enabled = true;
			}
			else mCam.enabled = false;
		}
	}
}
