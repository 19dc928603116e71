/*
 * Drives the pointer that collects gesture points, running the base Update only while the game is
 * unpaused. A trail is shown during each press. The collider is enabled only while the left mouse
 * button or touch is held, so points are hit only while drawing.
 */
using UnityEngine;

using elbeRo.Audio;
using elbeRo.Rendering;
using elbeRo.Extensions;

[AddComponentMenu("CYVATRA/Gesture/GesturePointer")]
public sealed class GesturePointer : TouchPlaneAlign
{
	public GameObject trailPrefab;
	
	private bool lockTouch;
	
	private ExtendedTrailRenderer trail;
	
	protected override void Awake()
	{
		base.Awake();

		GameObject trailGO = Instantiate(trailPrefab) as GameObject;
		trailGO.transform.parent = cachedTransform;
		trailGO.transform.localPosition = Vector3.zero;
		trailGO.transform.localRotation = Quaternion.identity;
		trailGO.transform.localScale = trailPrefab.transform.localScale;

		trail = trailGO.GetComponentInChildren<ExtendedTrailRenderer>();
		
		if (trail)
		{
			trail.emit = false;
		}
		
		// Parks the pointer far away so its collider starts clear of every point.
		cachedTransform.position = Vector2.one * 10000.0f;
	}
	
	bool hadTouch = false;

	protected override void Update()
	{
		if (!CYVATRAGame.Paused)
		{
			base.Update();

			bool touch = Input.GetMouseButton(0);
	
			// Resetting on the press edge starts each stroke's trail fresh instead of joining it
			// to the previous stroke.
			if (touch && !hadTouch)
			{
				if (trail)
				{
					trail.Reset();
					trail.emit = true;
				}
			}
			else if (hadTouch && !touch)
			{
				if (trail)
				{
					trail.emit = false;
				}
			}
	
			hadTouch = touch;
	
			Collider coll = GetComponent<Collider>();
			
			// A press already held when the pointer was enabled keeps the collider off until it is
			// released, so only new strokes collect points.
			if (lockTouch)
			{
				if (!Input.GetMouseButton(0))
				{
					lockTouch = false;
				}
			
				coll.enabled = false;
			}
			else
			{
				coll.enabled = Input.GetMouseButton(0);
			}
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		lockTouch = Input.GetMouseButton(0);
	}
	
	void OnDisable()
	{
		// A disabled pointer cannot keep triggering points.
		GetComponent<Collider>().enabled = false;
	}
}
