/*
 * Fades an obstacle in when it appears and out when it is removed. It drives the _SliceAmount
 * float on every child material that has that property, from 1 to 0 on appearing. OnRemove takes
 * it from 0 back to 1, and the GameObject is then destroyed.
 */
namespace CYVATRA.Show.Tricks
{
	using System.Collections.Generic;
	using UnityEngine;
	using System.Linq;

	public sealed class ObstacleEffectDissolve : ObstacleEffect
	{
		private enum State { None, In, Out }

		/// <summary>
		/// Starting in In means the fade-in begins on the first Update.
		/// </summary>
		private State state = State.In;

		private Renderer[] renderers;

		private float fadeTime = 0.5f;
		private float currentFadeTime;

		private List<Material> materials = new List<Material>();

		// Unity message(s):
		protected override void Awake()
		{
			base.Awake();

			this.renderers = this.GetComponentsInChildren<Renderer>(true);

			foreach (Renderer r in this.renderers)
			{
				if (r)
				{
					// Only materials exposing _SliceAmount are collected; the others are left
					// untouched.
					this.materials.AddRange(r.materials.Where(m => m.HasProperty("_SliceAmount")));
				}
			}

			// Sets 1 at once so the first frame matches the start of the fade-in.
			SetSliceAmount(1.0f);
		}

		private void OnDestroy()
		{
			Renderer[] renderers = this.GetComponentsInChildren<Renderer>(true);

			foreach (Renderer r in renderers)
			{
				if (r)
				{
					Material[] materials = r.materials.Where(m => m.HasProperty("_SliceAmount")).ToArray();

					foreach (Material m in materials)
					{
						Destroy(m);
					}
				}
			}

			this.materials.Clear();
		}

		private void Update()
		{
			if (this.state == State.In)
			{
				this.currentFadeTime += Time.deltaTime;

				if (this.currentFadeTime <= this.fadeTime)
				{
					// E.g. with fadeTime 0.5, at 0.2 s the slice is 0.6.
					float slice = Mathf.Lerp(1.0f, 0.0f, currentFadeTime / this.fadeTime);
					SetSliceAmount(slice);
				}
				else
				{
					// Once past fadeTime the value is pinned at 0 and the effect goes idle.
					this.currentFadeTime = 0.0f;
					this.state = State.None;
					SetSliceAmount(0.0f);
				}

			}
			else if (this.state == State.Out)
			{
				this.currentFadeTime += Time.deltaTime;

				if (this.currentFadeTime < this.fadeTime)
				{
					float slice = Mathf.Lerp(0.0f, 1.0f, currentFadeTime / this.fadeTime);
					SetSliceAmount(slice);
				}
				else
				{
					// Destroys the whole GameObject once the fade-out completes.
					Destroy(gameObject);
				}
			}
		}

		protected override void OnRemove(bool tween)
		{
			// With no renderers there is nothing to fade, so the object is destroyed at once.
			if (this.renderers == null || this.renderers.Length == 0)
			{
				Destroy(gameObject);
			}
			else
			{
				// A repeated OnRemove does not restart a fade-out already running.
				if (this.state != State.Out)
				{
					this.state = State.Out;
					this.currentFadeTime = 0.0f;
				}
			}
		}

		// Private method(s):
		private void SetSliceAmount(float slice)
		{
			foreach (Material material in this.materials)
			{
				material.SetFloat("_SliceAmount", slice);
			}
		}
	}
}
