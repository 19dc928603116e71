using elbeRo.General;
using UnityEngine;

namespace CYVATRA.Show.Tricks
{
	/// <summary>
	/// Base of tricks that move by themselves. The trickset calls Initialize with the placement
	/// it spawned the trick at, which the trick keeps as its start pose.
	/// </summary>
	public abstract class AbstractPhysicsObstacle : CachedMonoBehaviour
	{
		/// <summary>
		/// World-space pose given to Initialize; the spawn position and rotation until then.
		/// </summary>
		public Vector3 StartPosition { get; private set; }

		public Quaternion StartRotation { get; private set; }

		public Vector3 StartScale { get; private set; }

		protected override void Awake()
		{
			base.Awake();

			StartPosition = cachedTransform.position;
			StartRotation = cachedTransform.rotation;
			StartScale = cachedTransform.localScale;
		}

		public virtual void Initialize(Vector3 position, Quaternion rotation, Vector3 scale)
		{
			StartPosition = position;
			StartRotation = rotation;
			StartScale = scale;
		}
	}
}
