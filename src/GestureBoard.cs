/*
 * Runs a gesture-tracing round on a UI board. SpawnGesture lays out trigger points for the shape
 * picked by the gesture's type and pops the board in, and each GesturePoint reports a pointer
 * contact back through OnPointTriggered. Every collected point flies to the score display and
 * scores one point. When all points of the shape are collected, the board shrinks away, the
 * dolphin dances and a dance bonus is scored. The counter set in Awake then decides between
 * raising OnFinishedGesture for another round and completing the objective.
 */
using UnityEngine;
using System;
using System.Collections;

using CYVATRA;
using CYVATRA.Show.Tricks;
using CYVATRA.Game.Dolphin;
using CYVATRA.UI.Score;
using CYVATRA.Score;
using CYVATRA.UI;

using elbeRo.General;
using elbeRo.Audio;
using elbeRo.Extensions;
using elbeRo.Legacy.NGUIExtensions.Extension;
using elbeRo.Legacy.NGUIExtensions.UI;
using elbeRo.Localization;
using elbeRo.Pooling;
using elbeRo.Singleton;

[RequireComponent(typeof(GestureShapeRenderer))]
[AddComponentMenu("CYVATRA/Gesture/GestureBoard")]
public sealed class GestureBoard : UIBase
{
	public delegate void FinishedGestureDelegate();
	public event FinishedGestureDelegate OnFinishedGesture;
	/// <summary>
	/// Raised as soon as the last point of a shape is collected, before the board shrinks and the
	/// dance starts.
	/// </summary>
	public event FinishedGestureDelegate OnFinishedInput;
	/// <summary>
	/// Raised after the objective has been marked completed, one second after the final dance ends.
	/// </summary>
	public event FinishedGestureDelegate OnObjectiveCompleted;

	public GameObject gestureSuccess;

	public GesturePointer gesturePointer;
	public GameObject PointCollectEffect;

	public AudioClip onCollectedSound;

	public GestureShape CurrentShape { get; private set; }
	
	/// <summary>
	/// The first timeBonus seconds are free: with expiredTime at 7.2 and timeBonus at 5 this
	/// returns 2.2, and at 3.0 it clamps to 0.
	/// </summary>
	public float ExpiredTime
	{
		get
		{
			return Mathf.Max(0.0f, expiredTime - timeBonus);
		}
	}
	
	/// <summary>
	/// The numeric value of gesture.type indexes this array, so its order must match that enum;
	/// with 26 entries the valid indices are 0 to 25. The instances are shared by every spawn, and
	/// CurrentShape points into this array.
	/// </summary>
	GestureShape[] shapes =
			new GestureShape[]
			{
		new GestureShapeWave(11, 200.0f, 40.0f),
		new GestureShapeCircle(16, 60.0f),
		new GestureShapeQuad(16, 100.0f),
				new GestureShapeHorizontalLine(10, 200.0f),
				new GestureShapeDiagonalLine(10, 200.0f, 100.0f, false),
				new GestureShapeDiagonalLine(10, 200.0f, 100.0f, true),
				new GestureShapeHalfCircle(8, 70.0f, false),
				new GestureShapeHalfCircle(8, 70.0f, true),
				new GestureShapeTriangle(14, 100.0f),
				new GestureShapeSpiral(16, 30.0f, 70.0f, 1.5f),
				new GestureShapeSaw(20, 100.0f),
				new GestureShapeDoubleHalfCircle(16, 50.0f, false),
				new GestureShapeQuarterCircle(8, 100.0f),
				new GestureShapeInfinity(32, 50.0f),
				new GestureShapeVerticalWave(20, 80.0f, 150.0f),
				new GestureShapeBentQuad(16, 100.0f),
				new GestureShapeDiagonalAndHalfCircle(10, 50.0f, 200.0f, 100.0f),
				new GestureShapeArrowDown(10, 200.0f, 100.0f),
				new GestureShapeHourglass(24, 150.0f, 150.0f),
				new GestureShapeRhombus(16, 150.0f, 150.0f),
				new GestureShapeThickArrowRight(18, 125.0f, 125.0f),
				new GestureShapeHexagon(18, 125.0f, 125.0f),
				new GestureShapeThickArrowLeft(18, 125.0f, 125.0f),
				new GestureShapeA(16, 125.0f, 125.0f),
				new GestureShapeHeart(24, 180.0f, 180.0f),
					new GestureShapeL(8, 60.0f, 120.0f),
			};

	/// <summary>
	/// Parent of the current shape's point objects; it is replaced on each spawn and destroyed when
	/// the shape is finished.
	/// </summary>
	GameObject currentGestureGO = null;

	public float timeOut = 5.0f;
	private int numGestures;
	/// <summary>
	/// Starts true, is cleared by SpawnGesture and set again when a shape is finished, so the timer
	/// runs only while a shape is being traced.
	/// </summary>
	private bool paused = true;
	/// <summary>
	/// Incremented once per finished shape and passed through Dance to OnDanceFinished.
	/// </summary>
	private int currentGestureMultiplier;

	private GestureShapeRenderer shapeRenderer;

	Camera uiCamera;

	Objective objective;

	private elbeRo.General.Coroutine finishGestureCoroutine;
	private elbeRo.General.Coroutine completeCoroutine;

	private Gesture currentGesture;

	private int numTriggeredPoints;

	/// <summary>
	/// Reset only in Start, so the time keeps adding up across every shape this board shows.
	/// </summary>
	private float expiredTime;

	protected override void Awake()
	{
		base.Awake();
		shapeRenderer = GetComponent<GestureShapeRenderer>();
		objective = GetComponent<Objective>();

		// With two rounds, the first finished shape leaves 1, which raises OnFinishedGesture, and
		// the second leaves 0, which completes the objective.
		numGestures = 2;
	}

	void Start()
	{
		MovieBars.FadeIn(false);

		this.AttachToMenu("HUD");

		Camera cam = NGUITools.FindCameraForLayer(gameObject.layer);
		uiCamera = cam.GetComponent<Camera>();
		
		UIAnchor anchor = GetComponent<UIAnchor>();
		
		if (anchor)
		{
			anchor.uiCamera = uiCamera;
		}
		
		cachedTransform.localScale = Vector3.one * 2.5f;

		expiredTime = 0.0f;
	}

	float timeBonus = 5.0f;

	void Update()
	{
		// While the game is paused the timer stays frozen even when a shape is active.
		if (CYVATRAGame.Paused)
		{
			return;
		}

		if (!paused)
		{
			expiredTime += Time.deltaTime;
		}
	}

	void OnDestroy()
	{
		// During application shutdown the gesture object is left to Unity's own teardown;
		// otherwise it is destroyed immediately.
		if (!CachedMonoBehaviour.IsApplicationShuttingDown)
		{
			if (currentGestureGO)
			{
				ELBEROTools.DestroyImmediate(currentGestureGO);
			}
		}
	}

	public void OnPointTriggered(GesturePoint point)
	{
		// Moving the point out from under currentGestureGO keeps it alive while it flies, even if
		// that parent is destroyed after the shrink tween.
		point.cachedTransform.parent = cachedTransform;
		point.cachedTransform.rotation = Quaternion.identity;

		ScoreDisplay score = ScoreDisplay.GetDisplay(LocalPlayer.CurrentPlayerData);

		if (score)
		{
			Go.to(point.cachedTransform, 0.25f, new GoTweenConfig()
					.position(score.cachedTransform.position, false)
					.setEaseType(GoEaseType.Linear)
					.onComplete(delegate(AbstractGoTween goTween)
						{
							ShowEffect();
							Destroy(point.gameObject, 0.0f);
						}
					));
		}
		else
		{
			// Without a score display the point is scored and removed at once instead of flying.
			ShowEffect();
			Destroy(point.gameObject, 0.0f);
		}

		AudioManager.PlayOneShot(onCollectedSound);
		numTriggeredPoints++;
		
		// Each point disables its collider on its first trigger, so the counter rises once per
		// point and reaches the shape's point count exactly once per spawn.
		if (numTriggeredPoints == CurrentShape.points.Length)
		{
			if (OnFinishedInput != null)
			{
				OnFinishedInput();
			}
			
			paused = true;
			numGestures--;
			currentGestureMultiplier++;
			
			Instantiate(gestureSuccess, point.cachedTransform.position, Quaternion.identity);
			
			// The multiplier is read inside the callback after the increment above, so the first
			// finished shape dances with 1 and the second with 2.
			Go.to(cachedTransform, 1.0f, new GoTweenConfig()
					.scale(Vector3.one * 0.0001f, false)
					.setEaseType(GoEaseType.BackIn)
					.onComplete(delegate(AbstractGoTween goTween)
						{
							if (currentGestureGO != null)
							{
								Destroy(currentGestureGO);
							}
							
							shapeRenderer.Clear();
							Dance(currentGestureMultiplier);
						}
					));
		}
	}
	
	public void SpawnGesture(Gesture gesture, Action<object> onComplete, object param)
	{
		currentGesture = gesture;

		numTriggeredPoints = 0;
		paused = false;

		// Destroy is deferred to the end of the frame, so the old points can still exist briefly
		// beside the new ones.
		if (currentGestureGO != null)
		{
			Destroy(currentGestureGO);
		}

		currentGestureGO = new GameObject();
		currentGestureGO.transform.parent = cachedTransform;
		currentGestureGO.layer = gameObject.layer;
		currentGestureGO.transform.localPosition = Vector3.zero;
		currentGestureGO.transform.localScale = Vector3.one;

		// An out-of-range type value throws here, before any point is created.
		CurrentShape = shapes[(int)gesture.type];

		for (int i = 0; i < CurrentShape.numPoints; i++)
		{
			GameObject pointGO = new GameObject();
			pointGO.layer = gameObject.layer;

			SphereCollider coll = pointGO.AddComponent<SphereCollider>();
			// The radius is in the point's local space, so the board's scale enlarges the hit area
			// along with the shape.
			coll.radius = 10.0f;
			coll.isTrigger = true;

			GesturePoint point = pointGO.AddComponent<GesturePoint>();
			point.board = this;
			// Points ignore the pointer until their pop-in tween completes.
			point.activated = false;

			pointGO.transform.parent = currentGestureGO.transform;
			pointGO.transform.localPosition = CurrentShape.points[i];
			pointGO.transform.localScale = Vector3.one;

			GameObject collectPointEffectGO = Instantiate(PointCollectEffect);
			collectPointEffectGO.transform.parent = pointGO.transform;
			collectPointEffectGO.transform.localPosition = Vector3.zero + Vector3.back;
			collectPointEffectGO.transform.localScale = Vector3.one;

			// The delay is 0.25 s plus a random fraction of a further 0.25 s: with 16 points and a
			// roll of 8 it is 0.25 + 0.25 * 8 / 16 = 0.375 s. The time-scale-independent update
			// keeps the tween running while the time scale is zero.
			Go.from(collectPointEffectGO.transform, 0.5f, new GoTweenConfig()
					.setEaseType(GoEaseType.BackOut)
					.scale(Vector3.one * 0.0001f, false)
					.setUpdateType(GoUpdateType.TimeScaleIndependentUpdate)
					.setDelay(0.25f + 0.25f * UnityEngine.Random.Range(0, CurrentShape.numPoints) / CurrentShape.numPoints)
					.onComplete(delegate(AbstractGoTween goTween)
						{
							point.activated = true;
						}
					));
		}
		
		// The board starts at a tiny nonzero scale and grows to 3 over one second; onComplete
		// fires only when that growth ends.
		cachedTransform.localScale = Vector3.one * 0.0001f;

		Go.to(cachedTransform, 1.0f, new GoTweenConfig()
				.setEaseType(GoEaseType.BackOut)
				.scale(Vector3.one * 3.0f, false)
				.position(Vector3.zero, false)
				.setUpdateType(GoUpdateType.TimeScaleIndependentUpdate)
				.onComplete(delegate(AbstractGoTween goTween)
					{
						if (onComplete != null)
							onComplete(param);
					}
			));
		
		shapeRenderer.CreateGesture(CurrentShape);
	}
	
	void Dance(int multiplier) {
		// The callback keeps the multiplier that was captured when the dance started.
		Dolphin.Instance.Bend.Dance(currentGesture.dance, delegate(DolphinAnimation dance)
			{
				OnDanceFinished(dance, multiplier);
			}
		);
	}
	
	/// <summary>
	/// Searches the whole dolphin hierarchy for a child named "SantaHat" and does nothing if the
	/// dolphin or the hat is missing.
	/// </summary>
	void ToggleSantaHat(bool active)
	{
		Dolphin dolphin = Dolphin.Instance;
		
		if (dolphin)
		{
			Transform hat = dolphin.cachedTransform.FindDeepChild("SantaHat");
			
			if (hat)
			{
				hat.gameObject.SetActive(active);
			}
		}
	}

	void OnDanceFinished(DolphinAnimation dance, int multiplier)
	{
		string localizedDanceName = Localizer.Get(dance.name);
		
		ScoreBonus bonus = ObjectPoolManager.CreateObject<ScoreBonus>();
		
		bonus.Description = localizedDanceName;
		bonus.Points = dance.score;
		bonus.ShowMessage = true;
		// The dance's base score goes through the score manager with the multiplier applied and a
		// message showing the localized dance name.
		bonus.UseMultiplier = true;
		
		ScoreManager.AddScore(bonus, LocalPlayer.CurrentPlayerData);
		
		// The choice between another round and completing the objective uses numGestures as
		// already decremented in OnPointTriggered.
		if (numGestures > 0)
		{
			finishGestureCoroutine = elbeRo.General.Coroutine.Create(WaitAndFinishedGesture(1.0f));
		}
		else
		{
			completeCoroutine = elbeRo.General.Coroutine.Create(WaitAndComplete(1.0f));
		}
	}

	private IEnumerator WaitAndFinishedGesture(float delay)
	{
		yield return new WaitForSeconds(delay);
		if (OnFinishedGesture != null)
			OnFinishedGesture();
	}

	private IEnumerator WaitAndComplete(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		objective.SetCompleted(Dolphin.Instance);
		
		if (OnObjectiveCompleted != null)
			OnObjectiveCompleted();
	}
	
	void ShowEffect()
	{
		ScoreBonus bonus = ObjectPoolManager.CreateObject<ScoreBonus>();
		// Each collected point is worth one point; the score display's effect plays only when a
		// display exists.
		bonus.Points = 1;
		
		ScoreManager.AddScore(bonus, LocalPlayer.CurrentPlayerData);

		ScoreDisplay display = ScoreDisplay.GetDisplay(LocalPlayer.CurrentPlayerData);
		
		if (display)
		{
			display.ShowEffect();
		}
	}
}
