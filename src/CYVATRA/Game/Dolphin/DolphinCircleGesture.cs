/*
 * Samples the screen input position at fixed intervals while a touch that began within 2 units of
 * the object lasts, then, on release or once swipeTime passes, tests whether the samples lie near
 * a circle and logs the result. LateUpdate drives the states: a new touch calls StartSwipe, a held
 * touch within swipeTime calls UpdateSwipe, and anything else calls StopSwipe. GetCenter uses the
 * centre of the samples' bounding box and their mean distance from it as the radius.
 */
using System;
using System.Collections.Generic;
using elbeRo.Input;
using UnityEngine;
using CYVATRA.Physics;

namespace CYVATRA.Game.Dolphin
{
	[AddComponentMenu("CYVATRA/Dolphin/DolphinBend")]
	[System.Obsolete("Not used at all. Remove later.")]
	public sealed class DolphinCircleGesture : MonoBehaviour
	{
		public float SampleInterval = 0.01f;
		public float swipeTime = 0.5f;

		private bool hasTouch = false;
		private Vector3 screenStartPosition;
		private float swipeStartTime;
		private float m_elapsedInterval;
		private SwipeState swipeState;
		private List<Vector3> m_circlePoints = new List<Vector3>();


		/// <summary>
		/// At most one sample is taken per frame, so long frames give fewer samples than the
		/// interval implies.
		/// </summary>
		private void UpdateSwipe()
		{
			m_elapsedInterval += Time.deltaTime;
			if (m_elapsedInterval > SampleInterval)
			{
				Vector3 position = InputHelper.GetInputScreenPosition();
				m_circlePoints.Add(position);
				m_elapsedInterval = 0f;
			}
		}

		private void StartSwipe()
		{
			swipeState = SwipeState.Running;
			swipeStartTime = Time.time;
			m_circlePoints.Clear();
			Vector3 position = InputHelper.GetInputScreenPosition();
			m_circlePoints.Add(position);
		}

		private void StopSwipe()
		{
			// The gesture is tested only if it lasted at least half of swipeTime, 0.25 seconds
			// with the default 0.5; a shorter one returns to Idle untested.
			if (swipeState == SwipeState.Running && Time.time - swipeStartTime >= swipeTime / 2)
			{
				bool isCircle = true;
				int numPoints = m_circlePoints.Count;
				float radius = 0f;
				Vector3 center = GetCenter(ref radius);
				Vector3 r1 = m_circlePoints[0] - center;
				float angle = 0f;
				for (int i = 1; i < numPoints; i++)
				{
					Vector3 ri = m_circlePoints[i] - center;
					float magnitude = ri.magnitude;
					Debug.Log("Radius: " + Mathf.Abs(magnitude - radius));
					// A single sample whose distance from the centre differs from the mean radius
					// by more than 200 screen units rejects the whole shape.
					if (Mathf.Abs(magnitude - radius) > 200)
					{
						isCircle = false;
						break;
					}

					angle = Vector3.Angle(r1, ri);
				}

				if (isCircle)
				{
					Debug.Log("Circle: true");
				}
				else
				{
					Debug.Log("Circle: false");
				}

				swipeState = SwipeState.Finished;
			}
			else
			{
				swipeState = SwipeState.Idle;
			}
		}

		/// <summary>
		/// The list holds at least the point StartSwipe added, so the division by its count is not
		/// by zero.
		/// </summary>
		private Vector3 GetCenter(ref float radius)
		{
			Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);

			m_circlePoints.ForEach((point) =>
				{
					min = Vector3.Min(min, point);
					max = Vector3.Max(max, point);
				});

			Vector3 center = (max + min) * 0.5f;
			radius = 0f;
			for (int i = 0, n = m_circlePoints.Count; i < n; i++)
			{
				radius += Vector3.Distance(m_circlePoints[i], center);
			}

			radius = radius / m_circlePoints.Count;
			return center;
		}

		private void LateUpdate()
		{
			bool prevHasTouch = hasTouch;
			hasTouch = InputHelper.IsInputAvailable();
			if (hasTouch)
			{
				if (prevHasTouch)
				{
					// Once swipeTime is exceeded while held, StopSwipe runs each frame; after the
					// first call the state is Finished, so later calls set Idle.
					if (swipeState == SwipeState.Running && Time.time - swipeStartTime < swipeTime)
					{
						screenStartPosition = InputHelper.GetInputScreenPosition();
						UpdateSwipe();
					}
					else
					{
						StopSwipe();
					}
				}
				else
				{
					screenStartPosition = InputHelper.GetInputScreenPosition();
					//Only allow swipe on the Dolphin itself
					Vector3 worldPos = Camera.main.ScreenToWorldPoint(new Vector3(screenStartPosition.x, screenStartPosition.y, (Camera.main.transform.position - transform.position).magnitude));

					if ((worldPos - transform.position).magnitude < 2)
						StartSwipe();
				}
			}
			else
			{
				StopSwipe();
			}
		}

		#region DebugInSceneView
		void OnDrawGizmos()
		{
			int numPoints = m_circlePoints.Count;
			for (int i = 0; i < numPoints; i++)
			{
				// The samples are screen coordinates but are drawn as world positions.
				Gizmos.DrawSphere(m_circlePoints[i], 1f);
			}
		}
		#endregion
	}
}
