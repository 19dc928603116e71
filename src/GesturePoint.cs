/*
 * Marks one point of a gesture. Once its pop-in tween has activated it, the first trigger contact
 * from an object tagged "Pointer" disables its collider and reports the point to its board, so it
 * counts only once.
 */
using UnityEngine;

using elbeRo.General;

[AddComponentMenu("CYVATRA/Gesture/GesturePoint")]
public sealed class GesturePoint : CachedMonoBehaviour
{
	public bool triggered { get; set; }
	public bool activated { get; set; }

	public GestureBoard board;

	protected override void Awake()
	{
		base.Awake();

		triggered = activated = false;
	}

	void OnTriggerEnter(Collider other)
	{
		if (activated && other.gameObject.CompareTag("Pointer"))
		{
			GetComponent<Collider>().enabled = false;
			
			triggered = true;
			board.OnPointTriggered(this);
		}
	}
}
