/*
 * Replaces the static costume spawners of a pack with a continuous parade. A coroutine spawns a
 * pooled copy of a prefab every swimPreviewDelay seconds. Each copy wears the next costume of the
 * package in turn and is tweened from the start to the end point over swimPreviewDuration,
 * following its own random height curve. SpawnPackageItems only creates the tracking collections,
 * UpdatePackageData (run after it) fills the costume list and starts the coroutine, and each
 * tween's completion removes its own entries. ClearSwimPreview, run when returned to the pool,
 * stops the coroutine, destroys live tweens and returns instances.
 */
using System.Collections;
using System.Collections.Generic;
using CYVATRA.Shop.Packages;
using elbeRo.AssetVerifier.Attributes;
using CYVATRA.Game.Dolphin;
using CYVATRA.Game.Costumes;
using elbeRo.General;
using elbeRo.Pooling;
using CYVATRA.Shop.Packages.Unlockables;
using UnityEngine;

namespace CYVATRA.UI.Shop
{
	public class SwimmingPackPreview : CostumePackPreview
	{
		[SerializeField][VerifyNotNull][Header("Swimming Preview")] private GameObject swimPreviewPrefab;
		[SerializeField][VerifyNotNull] private Transform swimPreviewContainer;
		[SerializeField][VerifyNotNull] private Transform swimStartPosition;
		[VerifyNotNull][SerializeField] private Transform swimEndPosition;
		/// <summary>
		/// The range of random local height offsets used for the start point, the end point and
		/// every curve key.
		/// </summary>
		[SerializeField] private MinMaxFloat swimHeightOffsetLimits;
		[SerializeField] private float swimPreviewDuration = 2.0f;
		[SerializeField] private float swimPreviewDelay = 0.5f;
		[SerializeField] private bool showDebugLines;
		/// <summary>
		/// Keys are spaced evenly over normalized time, so 3 samples give keys at 0, 0.5 and 1. The
		/// minimum of 2 keeps the divisor curveSamples - 1 above zero.
		/// </summary>
		[SerializeField][Range(2, 6)] private int curveSamples = 3;

		# region Private Variables
		private List<GameObject> swimPreviewInstances;
		private List<CostumeItem> swimPreviewUnlockables;
		private List<AbstractGoTween> swimTweenInstances;
		private elbeRo.General.Coroutine swimPreviewRoutine;
		private int swimPreviewIndex;

		/// <summary>
		/// Holds the height curve for each instance, keyed by its transform and read in the tween's
		/// onUpdate.
		/// </summary>
		private Dictionary<Transform, AnimationCurve> animationCurveMapping;
		#endregion

		/// <summary>
		/// The collections are recreated rather than cleared and must exist before
		/// UpdatePackageData adds to them. The prefab is disabled so the template stays hidden
		/// while the copies are activated one by one.
		/// </summary>
		protected override void SpawnPackageItems()
		{
			swimPreviewInstances = new List<GameObject>();
			swimPreviewUnlockables = new List<CostumeItem>();
			swimTweenInstances = new List<AbstractGoTween>();
			animationCurveMapping = new Dictionary<Transform, AnimationCurve>();

			swimPreviewPrefab.SetActive(false);
		}

		protected override void UpdatePackageData()
		{
			base.UpdatePackageData();
			// Costumes keep their package order, which is the order they swim in.
			List<AbstractUnlockable> costumes = package.Unlockables.FindAll(u => u is CostumeItem);
			for (int i = 0; i < costumes.Count; i++)
			{
				swimPreviewUnlockables.Add(costumes[i] as CostumeItem);
			}

			// A new coroutine is created each time package data is updated.
			swimPreviewRoutine = elbeRo.General.Coroutine.Create(SwimPreview());
		}

		protected override void UpdateBuffDisplay()
		{
			base.UpdateBuffDisplay();

			if(buffsDisplay)
			{
				// Swim previews hide the buff display entirely.
				buffsDisplay.SetActive(false);
			}
		}

		/// <summary>
		/// Loops until ClearSwimPreview kills the coroutine.
		/// </summary>
		private IEnumerator SwimPreview()
		{
			while(true)
			{
				// instantiate
				GameObject go = GameObjectPool.Instantiate(swimPreviewPrefab, swimPreviewContainer);
				go.SetActive(true);
				// Each swimmer starts at a random height within the offset limits.
				go.transform.localPosition = swimStartPosition.localPosition + swimHeightOffsetLimits.RandomRange() * Vector3.up;
				go.transform.localRotation = swimStartPosition.localRotation;

				DolphinSpawner costumes = go.GetComponent<DolphinSpawner>();
				costumes.SetCostume(swimPreviewUnlockables[swimPreviewIndex].CostumeId);

				// Cycles round-robin, so with 3 costumes the indices go 0, 1, 2, 0.
				swimPreviewIndex++;
				if(swimPreviewIndex >= swimPreviewUnlockables.Count)
				{
					swimPreviewIndex = 0;
				}

				// Indexing by transform overwrites any curve left for a reused pooled object.
				animationCurveMapping[go.transform] = new AnimationCurve();
				for (int i = 0; i < curveSamples; i++)
				{
					// Flat tangents (0, 0) give each key a smooth turn without overshooting its
					// height.
					animationCurveMapping[go.transform].AddKey(new Keyframe((float)i / (curveSamples - 1), swimHeightOffsetLimits.RandomRange(), 0, 0));
				}

				// Draws 100 world-space segments approximating the curve's path for one swim
				// duration, using the start point's lossy scale for height.
				if(showDebugLines)
				{
					AnimationCurve curve = animationCurveMapping[go.transform];

					Vector3 end;
					Vector3 others = swimStartPosition.position;
					Vector3 oldPos = new Vector3(others.x, swimStartPosition.lossyScale.y * curve.Evaluate(0), swimStartPosition.position.z);
					Vector3 pos = swimEndPosition.position - swimStartPosition.position;
					Color lineColor = new Color(Random.value, Random.value, Random.value);
					for (int i = 0; i < 100; i++)
					{
						others = swimStartPosition.position;
						end = new Vector3(others.x + pos.x * (i / 100f), swimStartPosition.lossyScale.y * curve.Evaluate(i / 100f), swimStartPosition.position.z + pos.z * (i / 100f));
						Debug.DrawLine(oldPos, end, lineColor, swimPreviewDuration);

						oldPos = end;
					}
				}

				// setup tween animation here
				GoTween tween = Go.to(go.transform, swimPreviewDuration, new GoTweenConfig().onUpdate((t) =>
				{
					Transform target = (t as GoTween).target as Transform;

					Vector3 newPos = target.localPosition;
					// Each update sets y from the instance's curve at elapsed / duration, so the
					// height follows the curve while x and z move toward the end.
					newPos.y = animationCurveMapping[target].Evaluate(t.totalElapsedTime / t.totalDuration);
					target.localPosition = newPos;
				}).localPosition(swimEndPosition.localPosition + swimHeightOffsetLimits.RandomRange() * Vector3.up, false)
					   .onComplete((t) =>
					  {
						  GameObject instantiated = ((t as GoTween).target as Transform).gameObject;

						  // remove tween instance from list to avoid issue when view is closed and destroying the tweens
						  swimTweenInstances.Remove(t);

						  GameObjectPool.ReturnToPool(instantiated);
						  swimPreviewInstances.Remove(instantiated);
						  animationCurveMapping.Remove(instantiated.transform);
					  }));

				// keep track of tweens to destroy them later
				swimTweenInstances.Add(tween);

				// keep track instances to destroy them later
				swimPreviewInstances.Add(go);

				// When the delay is shorter than the duration, several swimmers overlap: with 2.0
				// and 0.5, about four are on screen at once.
				yield return new WaitForSeconds(swimPreviewDelay);
			}
		}

		/// <summary>
		/// Runs in reverse over the lists and then empties every collection. Resetting the index
		/// makes the next pack start at its first costume.
		/// </summary>
		private void ClearSwimPreview()
		{
			if(swimPreviewRoutine != null)
			{
				swimPreviewRoutine.KillCoroutine();
				swimPreviewRoutine = null;
			}

			for (int i = swimTweenInstances.Count - 1; i >= 0; i--)
			{
				swimTweenInstances[i].destroy();
			}
			swimTweenInstances.Clear();

			for (int i = swimPreviewInstances.Count - 1; i >= 0; i--)
			{
				GameObjectPool.ReturnToPool(swimPreviewInstances[i]);
			}
			swimPreviewInstances.Clear();

			swimPreviewUnlockables.Clear();
			animationCurveMapping.Clear();
			swimPreviewIndex = 0;
		}

		protected override void OnReturnedToPool()
		{
			base.OnReturnedToPool();

			ClearSwimPreview();
		}
	}
}
