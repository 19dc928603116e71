using UnityEngine;
using elbeRo.Singleton;

namespace CYVATRA.LevelEditor
{
	/// <summary>
	///  Represents the Camera used in the LevelEditor
	/// </summary>
	[AddComponentMenu("CYVATRA/LevelEditor/World Camera")]
	public sealed class WorldCamera : WeakMonoBehaviourSingleton<WorldCamera>
	{

		// Properties
		public float ObjectCameraQueue {
			// Camera depth sets draw order, and a camera with higher depth renders after and over
			// lower ones.
			get { return objectCamera.depth; }
			set { objectCamera.depth = value; }
		}

		//Variables
		[SerializeField]
		private Camera arenaCamera;
		[SerializeField]
		private Camera objectCamera;

		/// <summary>
		/// Gets the World position from the UI position, the z position of the World will be 0
		/// </summary>
		/// <param name="uiObjectPosition">The position of the UIObject in NGUI space.</param>
		/// <returns></returns>
		public Vector3 UIToWorldPosition(Vector3 uiObjectPosition)
		{
			// The NGUI camera and the arena camera project differently, so the position passes
			// through screen space: UI to screen, then screen to arena world.
			Vector3 screenPoint = UICamera.mainCamera.WorldToScreenPoint(uiObjectPosition);
			Vector3 worldPoint = arenaCamera.ScreenToWorldPoint(screenPoint);
			// z is forced to 0 so a placed object lies on the arena plane whatever depth the arena
			// camera's conversion gave.
			worldPoint = new Vector3(worldPoint.x, worldPoint.y, 0);

			return worldPoint;
		}

		/// <summary>
		/// Gets the UI position from the World position, the z position of the UIObject will be 0
		/// </summary>
		/// <param name="worldObjectPosition">World position of the worldobject</param>
		/// <returns></returns>
		public Vector3 WorldToUIPosition(Vector3 worldObjectPosition)
		{
			Vector3 screenPoint = arenaCamera.WorldToScreenPoint(worldObjectPosition);
			// This is the reverse path, arena world to screen to NGUI space. The UI z is flattened
			// to 0 the same way.
			Vector3 UIPoint = UICamera.mainCamera.ScreenToWorldPoint(screenPoint);
			UIPoint = new Vector3(UIPoint.x, UIPoint.y, 0);


			return UIPoint;
		}


	}
}
