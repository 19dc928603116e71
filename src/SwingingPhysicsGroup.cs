/*
 * Keeps a set of swinging hinges in step. The first non-null controller leads and runs its own
 * limit flipping; the rest are marked as externally controlled and copy the leader's state every
 * frame. When the leader is destroyed another one is chosen, and with none left the GameObject
 * deactivates itself.
 */
using elbeRo.General;
using UnityEngine;

public sealed class SwingingPhysicsGroup : CachedMonoBehaviour
{
	[SerializeField]
	private SwingingPhysics[] physicsControllers;

	private SwingingPhysics currentController;

	protected override void Awake()
	{
		base.Awake();
		ChooseNewController();
	}

	private void Update()
	{
		// Unity's null comparison also catches a controller that has been destroyed.
		if (currentController == null)
		{
			ChooseNewController();
		}
		if (currentController != null)
		{
			int controllerCount = physicsControllers.Length;
			for (int i = 0; i < controllerCount; i++)
			{
				if (physicsControllers[i] != null && physicsControllers[i] != currentController)
				{
					physicsControllers[i].SetState(currentController.state);
				}
			}
		}
		else
		{
			base.gameObject.SetActive(false);
		}
	}

	private bool ChooseNewController()
	{
		int controllerCount = physicsControllers.Length;
		bool result = false;
		for (int i = 0; i < controllerCount; i++)
		{
			if (physicsControllers[i] != null)
			{
				if (!result)
				{
					result = true;
					currentController = physicsControllers[i];
					currentController.HasExternalController = false;
				}
				else
				{
					physicsControllers[i].HasExternalController = true;
				}
			}
		}
		return result;
	}
}
