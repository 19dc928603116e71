/*
 * Carries the dolphin through a tube along a path built from child nodes. Once the object's scale
 * tween is done, CreatePathNodes copies the positions of children named pathNodeName into the
 * iTweenPath. IceTubeTrigger calls AnimatePlayer, which picks forward or reversed nodes and
 * disables input. Update then places the dolphin on the path by elapsed time, turns it to face its
 * motion, and at the end releases it with the speed it had.
 */
using elbeRo;
using elbeRo.General;
using CYVATRA.Game.Dolphin;
using UnityEngine;


namespace CYVATRA.Show.Tricks
{
	public sealed class IceTube : CachedMonoBehaviour
	{
		[SerializeField]
		private string pathNodeName = string.Empty;

		[SerializeField]
		private float animTargetTime = 1f;

		[SerializeField]
		private float rotationLerpTime = 0.25f;

		private iTweenPath path;

		private Vector3 lastPosition = Vector3.zero;

		private Vector3 currentVelocity = Vector3.zero;

		private Vector3[] currentPath;

		private Quaternion firstRotation;

		private bool playForward = true;

		private ObstacleEffectTweenScale tweenEffect;

		private bool isAnimating;

		private bool ignoreNext;

		private float currentTime = 1f;

		private float targetTime = 1f;

		private float timePassed;


		protected override void Awake()
		{
			base.Awake();
			this.path = GetComponent<iTweenPath>();
			// The instance ID gives each tube a distinct path name.
			this.path.pathName = string.Empty + this.GetInstanceID();
		}

		private void Start()
		{
			this.tweenEffect = GetComponent<ObstacleEffectTweenScale>();
			if (this.tweenEffect && this.tweenEffect.IsTweening)
			{
				this.tweenEffect.OnTweenComplete += CreatePathNodes;
			}
			else
			{
				CreatePathNodes();
			}
		}

		private void Update()
		{
			// currentTime counts up from zero after each start, so AnimatePlayer will not start
			// again until targetTime, 1 s, has passed.
			if (this.currentTime < this.targetTime)
			{
				this.currentTime += Time.deltaTime;
			}

			if (this.isAnimating)
			{
				this.timePassed += Time.deltaTime;
				if (this.timePassed >= this.animTargetTime)
				{
					Dolphin.Instance.Controls.InputEnabled = true;
					Dolphin.Instance.transform.position = this.currentPath[this.currentPath.Length - 1];
					// currentVelocity is last frame's displacement, so dividing by deltaTime gives
					// units per second: 0.2 units in a 0.02 s frame gives 10.
					Dolphin.Instance.GetComponent<Rigidbody>().velocity = new Vector3(this.currentVelocity.x / Time.deltaTime, this.currentVelocity.y / Time.deltaTime, 0);
					this.timePassed = 0f;
					this.isAnimating = false;
					this.lastPosition = Vector3.zero;
					this.currentVelocity = Vector3.zero;
				}
				else
				{
					iTween.PutOnPath(Dolphin.Instance.transform, this.currentPath, this.timePassed / this.animTargetTime);

					//Rotate the dolphin to follow the path

					if (this.timePassed > Time.deltaTime)
					{
						this.currentVelocity = Dolphin.Instance.transform.position - this.lastPosition;

						// Pitch follows the direction of travel: a displacement of (1, 1) gives
						// atan2 of 45 degrees and an x angle of -45; z is 180 when playing
						// backwards.
						Quaternion endRotation = Quaternion.Euler(-Mathf.Atan2(this.currentVelocity.y, this.currentVelocity.x) * Mathf.Rad2Deg, 90, this.playForward ? 0 : 180);

						if (this.timePassed < this.rotationLerpTime)
						{
							Dolphin.Instance.transform.rotation = Quaternion.Lerp(this.firstRotation, endRotation, Mathf.SmoothStep(0, 1, this.timePassed / this.rotationLerpTime));
						}
						else
						{
							Dolphin.Instance.transform.rotation = endRotation;
						}
					}

					this.lastPosition = Dolphin.Instance.transform.position;
				}
			}
		}

		public void CreatePathNodes()
		{
			if (this.tweenEffect)
			{
				this.tweenEffect.OnTweenComplete -= CreatePathNodes;
			}
			this.path.nodes.Clear();
			foreach (Transform t in this.transform)
			{
				if (t.name == this.pathNodeName)
				{
					Debug.Log("Found path node for " + this.path.pathName);
					this.path.nodes.Add(t.transform.position);
				}
			}
		}

		public void AnimatePlayer(bool playForward)
		{
			// After a start, ignoreNext swallows later calls in the same direction; the first call
			// in the opposite direction, as from the trigger at the far end, only clears it, so
			// arriving there does not send the dolphin back.
			if (!this.ignoreNext && !this.isAnimating && this.currentTime >= this.targetTime)
			{
				if (playForward)
				{
					this.currentPath = this.path.nodes.ToArray();
				}
				else
				{
					Vector3[] forwardNodes = this.path.nodes.ToArray();
					Vector3[] reversedNodes = new Vector3[forwardNodes.Length];
					for (int i = 0; i < forwardNodes.Length; i++)
					{
						// Copies nodes in reverse, so [a, b, c] becomes [c, b, a].
						reversedNodes[i] = forwardNodes[forwardNodes.Length - 1 - i];
					}
					this.currentPath = reversedNodes;
				}

				Dolphin.Instance.Controls.InputEnabled = false;
				this.firstRotation = Dolphin.Instance.transform.rotation;

				this.isAnimating = true;
				this.ignoreNext = true;
				this.playForward = playForward;
				this.currentTime = 0f;
			}

			else if (playForward == !this.playForward)
			{
				this.ignoreNext = false;
			}
		}
	}
}
