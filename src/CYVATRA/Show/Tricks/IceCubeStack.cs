/*
 * Draws a line from a fixed pivot to the highest ice cube child, and lets other code detach cubes
 * below a given height. Start hides the line and waits for the scale tween on the same object to
 * finish, or runs HandleTweenComplete at once if there is no tween running. That handler records
 * PivotX, notifies each IceCube child, picks the topmost child and shows the line. After that,
 * Update keeps the line's far end on that cube while the game is not paused, and CheckStack hides
 * the line and detaches cubes below the height it is given.
 */
using System;

using UnityEngine;

using elbeRo;
using elbeRo.General;
using CYVATRA.Game.Dolphin;

namespace CYVATRA.Show.Tricks
{
	public sealed class IceCubeStack : CachedMonoBehaviour
	{
		[NonSerialized]
		private float pivotX;

		[NonSerialized]
		public ObstacleEffectTweenScale tweenEffect;

		[SerializeField]
		private float pivotY = 100f;

		[SerializeField]
		private float maxAngle = 60f;

		[SerializeField]
		private float swingSpeed = 1f;

		private LineRenderer lineRenderer;

		private Transform topCube;


		public float SwingSpeed
		{
			get
			{
				return this.swingSpeed;
			}
		}

		public float PivotX
		{
			get
			{
				return this.pivotX;
			}
			private set
			{
				this.pivotX = value;
			}
		}

		public float MaxAngle { get { return this.maxAngle; } }
		public float PivotY { get { return this.pivotY; } }

		private void Start()
		{
			this.lineRenderer = GetComponent<LineRenderer>();
			// Point 0 takes x and z from this object but uses the serialized PivotY as an absolute
			// world y, so the pivot sits at that height whatever the object's own y is.
			this.lineRenderer.SetPosition(0, new Vector3(this.transform.position.x, this.PivotY, this.transform.position.z));
			this.tweenEffect = this.transform.GetComponent<ObstacleEffectTweenScale>();

			this.lineRenderer.enabled = false;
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
			if (!CYVATRAGame.Paused)
			{
				if (this.topCube)
				{
					this.lineRenderer.SetPosition(1, new Vector3(this.topCube.position.x, this.topCube.position.y, this.topCube.position.z));
				}
			}
		}

		/// <summary>
		/// Hides the line only when the top cube's y equals y exactly, and detaches each direct
		/// child whose y is below it; with cubes at y 1, 2 and 3 and y = 2, only the cube at 1 is
		/// detached.
		/// </summary>
		public void CheckStack(float y)
		{
			if (this.topCube != null)
			{
				Vector3 pos = this.topCube.position;
				if (pos.y == y)
				{
					this.lineRenderer.enabled = false;
				}
			}

			//Detach iceCubes that are below y
			for (int i = 0; i < this.transform.childCount; ++i)
			{
				Transform child = this.transform.GetChild(i);
				if (child.position.y < y)
				{
					child.GetComponent<IceCube>().DetachFromStack();
				}
			}
		}

		private void HandleTweenComplete()
		{
			if (this.tweenEffect) this.tweenEffect.OnTweenComplete -= HandleTweenComplete;
			this.PivotX = this.transform.position.x;

			for (int i = 0; i < this.transform.childCount; ++i)
			{
				Transform child = this.transform.GetChild(i);
				if (child.GetComponent<IceCube>() != null)
				{
					child.GetComponent<IceCube>().OnStackTweenComplete();
				}

				// Keeps the child with the greatest y, so topCube ends as the highest child; the
				// lines after the loop read topCube, so at least one child is expected.
				if (this.topCube == null || child.position.y > this.topCube.position.y)
				{
					this.topCube = child;
				}
			}
			this.lineRenderer.SetPosition(1, new Vector3(this.topCube.position.x, this.topCube.position.y, this.topCube.position.z));
			this.lineRenderer.enabled = true;
		}
	}
}
