/*
 * Moves this object by speedVector per second and reverses the vertical component when its local
 * height passes maxHeight or minHeight. Movement stops while a GamePauseEvent reports the game as
 * paused, and the listener is registered only while the component is enabled. The editor gizmo
 * shows the travel range.
 */
using elbeRo.EventSystems;
using elbeRo.General;
using elbeRo.Singleton;
using UnityEngine;

[AddComponentMenu("EvdaTia/Physics/UpDownMover")]
public sealed class UpDownMover : CachedMonoBehaviour
{
	private enum UpDownState
	{
		Up,
		Down
	}

	[SerializeField]
	private Vector3 speedVector;

	[SerializeField]
	private float maxHeight;

	[SerializeField]
	private float minHeight;

	/// <summary>
	/// Expected to match the sign of speedVector.y: the flip at maxHeight happens only when the
	/// state is not already Down, and the flip at minHeight only when it is not already Up.
	/// </summary>
	[SerializeField]
	private UpDownState upDownState;

	private bool paused;

	protected override void OnEnable()
	{
		base.OnEnable();
		AbstractSingleton<EventSystem>.Instance.AddListener<elbeRo.EventSystems.Events.GamePauseEvent>(HandleGamePauseEvent);
	}

	private void OnDisable()
	{
		AbstractSingleton<EventSystem>.Instance.RemoveListener<elbeRo.EventSystems.Events.GamePauseEvent>(HandleGamePauseEvent);
	}

	private void Update()
	{
		if (!paused)
		{
			Vector3 localPosition = cachedTransform.localPosition;
			if (localPosition.y > maxHeight)
			{
				if (upDownState != UpDownState.Down)
				{
					// Example: with speed y 2 and max 5, at y 5.03 the speed becomes -2 and the
					// state Down, so later frames still above max do not flip it back.
					speedVector.y *= -1f;
					upDownState = UpDownState.Down;
				}
			}
			else if (cachedTransform.localPosition.y < minHeight && upDownState != UpDownState.Up)
			{
				speedVector.y *= -1f;
				upDownState = UpDownState.Up;
			}
			// Translate uses the object's own axes by default, while the limits are checked on
			// localPosition in parent space.
			cachedTransform.Translate(speedVector * Time.deltaTime);
		}
	}

	private void HandleGamePauseEvent(elbeRo.EventSystems.Events.GamePauseEvent e)
	{
		paused = e.Paused;
	}

	private void OnDrawGizmosSelected()
	{
		Color color = Gizmos.color;
		Gizmos.color = Color.white;
		// Subtracts the current local height along up to find the base point the limits are
		// measured from.
		Vector3 vector = base.transform.position - base.transform.up * base.transform.localPosition.y;
		Vector3 minPoint = vector + base.transform.up * minHeight;
		Vector3 maxPoint = vector + base.transform.up * maxHeight;
		Gizmos.DrawLine(minPoint, maxPoint);
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(minPoint, 0.2f);
		Gizmos.DrawSphere(maxPoint, 0.2f);
		Gizmos.color = Color.yellow;
		Gizmos.DrawSphere((minPoint + maxPoint) / 2f, 0.2f);
		// Restores the caller's gizmo color.
		Gizmos.color = color;
	}
}
