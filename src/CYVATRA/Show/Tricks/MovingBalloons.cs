/*
 * Moves the Balloon children around a looping path made from children named pathNodeName, evenly
 * spaced, and only while the object is not scale-tweening. HandleTweenComplete collects the node
 * positions and the balloons, then destroys the node objects, since their positions are already
 * copied.
 */
using System.Collections.Generic;

using UnityEngine;

using elbeRo.General;


namespace CYVATRA.Show.Tricks
{
	public sealed class MovingBalloons : CachedMonoBehaviour
	{
		[SerializeField]
		private GameObject prefab;

		[SerializeField]
		private float speed = 1f;

		[SerializeField]
		private float radius = 5f;

		[SerializeField]
		private string pathNodeName = string.Empty;

		private iTweenPath path;

		private float progress;

		private Vector3[] pathNodes;

		private bool noBalloonsLeft;

		private List<GameObject> balloons;

		private ObstacleEffectTweenScale tweenEffect;


		protected override void Awake()
		{
			base.Awake();
			this.path = GetComponent<iTweenPath>();
			this.path.pathName = string.Empty + this.GetInstanceID();
		}

		private void Start()
		{
			this.tweenEffect = this.transform.GetComponent<ObstacleEffectTweenScale>();
			if (this.tweenEffect && this.tweenEffect.IsTweening)
			{
				this.tweenEffect.OnTweenComplete += HandleTweenComplete;
			}
			else
			{
				HandleTweenComplete();
			}
		}

		private void Update()
		{
			if (!this.tweenEffect || !this.tweenEffect.IsTweening)
			{
				this.progress += Time.deltaTime * this.speed;
				for (int i = 0; i < this.balloons.Count; ++i)
				{
					// Destroyed balloons compare equal to null and are skipped, while the others
					// keep their spacing.
					if (balloons[i] != null)
					{
						// Each balloon is offset by i / Count and wrapped to 0..1: with 4 balloons
						// and progress 0.3 they sit at 0.3, 0.55, 0.8 and 0.05.
						iTween.PutOnPath(this.balloons[i], this.pathNodes, (this.progress + (float)i / this.balloons.Count) % 1);
					}
				}
			}
		}

		private void HandleTweenComplete()
		{
			this.path = GetComponent<iTweenPath>();
			this.balloons = new List<GameObject>();
			this.path.nodes.Clear();
			foreach (Transform t in this.transform)
			{
				if (t.name == this.pathNodeName)
				{
					this.path.nodes.Add(t.transform.position);
				}

				if (t.name == "Balloon")
				{
					this.balloons.Add(t.gameObject);
				}
			}
			this.pathNodes = this.path.nodes.ToArray();

			foreach (Transform t in this.transform)
			{
				if (t.name == this.pathNodeName)
				{
					GameObject.Destroy(t.gameObject);
				}
			}
		}
	}
}
