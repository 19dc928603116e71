using UnityEngine;
using elbeRo.General;

/// <summary>
/// Use this class to change time scale. If you use somewhere else (animation and game speed and etc.)
/// it changes all speed of the game.
/// This class is a two in one GameTime singleton class. It creates its own game object and also
/// it expresses itself world object.
/// </summary>
public class TimeManager : CachedMonoBehaviour {
	
	private static TimeManager m_instance = null;


	/// <summary>
	/// Gets singleton Instance. This also create an instance and append this class to the root. 
	/// So, it can find an instance and set to it after it created.
	/// </summary>
	/// <value>
	/// The instance.
	/// </value>
	public static TimeManager Instance {
		get {
			// While the application shuts down or outside play mode, nothing is created, and the
			// stored value is returned even if it is null.
			if (m_instance == null && !IsApplicationShuttingDown && Application.isPlaying) {			
				//	try to find game time manager in our scene
				m_instance = FindObjectOfType(typeof(TimeManager)) as TimeManager;
				
				//	if no game time manager found then we create
				if (m_instance == null) {
					GameObject timeManager = new GameObject("_TimeManager");
					// The created object is hidden in the hierarchy and cannot be edited.
					timeManager.hideFlags = HideFlags.HideInHierarchy | HideFlags.NotEditable;
					m_instance = timeManager.AddComponent(typeof(TimeManager)) as TimeManager;
				}
			}
			return m_instance;
		}
	}


	/// <summary>
	/// Gets or sets the time scale for this object.
	/// This also change game time scale when set
	/// </summary>
	/// <value>
	/// The time scale.
	/// </value>
	public float TimeScale { 
		// This property exists so that GoKit can tween "TimeScale" by name. It reads and writes
		// the global Time.timeScale.
		get { return Time.timeScale; } 
		set { Time.timeScale = value; } 
	}


	// Initialize when awake
	protected override void Awake() {
		base.Awake();

		// A second manager removes its whole GameObject, so only one instance survives.
		if (m_instance != null && this != m_instance) {
			Destroy(this.gameObject);
			return;
		}
		
		m_instance = this;
		// The root object is kept across scene loads.
		DontDestroyOnLoad(transform.root.gameObject);
	}


	private void OnDestroy() {
		// Stops any running tween and sets the speed back to 1, so a destroyed manager never
		// leaves the game slowed or paused.
		Go.killAllTweensWithTarget(Instance);
		Time.timeScale = 1;
	}

	/// <summary>
	/// Every scene load starts at normal speed with no tween running.
	/// </summary>
	private void OnLevelWasLoaded(int level) {
		Go.killAllTweensWithTarget(Instance);
		Time.timeScale = 1;
	}
	
	
	/// <summary>
	/// Sets the time scale.
	/// </summary>
	/// <param name="timeScale">Time scale.</param>
	/// <param name="onComplete">On complete.</param>
	/// <param name="param">On complete parameter.</param>
	/// <param name="time">Interpolation time.</param>
	/// <param name="easeType">Interpolation ease.</param>
	public static void SetTimeScale(float timeScale, System.Action<object> onComplete = null, object param = null
    , bool smooth = false, float time = 0, GoEaseType easeType = GoEaseType.Linear) {

		// Any earlier tween is stopped first, so two tweens never fight over the time scale.
		Go.killAllTweensWithTarget(Instance);

		// Without smooth or with time at zero or below, the change is immediate and onComplete
		// runs before this method returns.
		if (smooth && time > 0) {
			// The tween uses unscaled time because it changes the time scale itself. A scaled
			// tween would stall as the scale nears 0.
			Go.to(Instance, time, new GoTweenConfig()
				.floatProp("TimeScale", timeScale)
				.setEaseType(easeType)
				.setUpdateType(GoUpdateType.TimeScaleIndependentUpdate)
				.onComplete(
					delegate(AbstractGoTween goTween) {
						if (onComplete != null) 
							onComplete(param);
				}));
		} else {
			Time.timeScale = timeScale;
			if (onComplete != null) 
				onComplete(param);
		}
	}
}
