/*
 * Drives the main gameplay camera on top of FollowPan. CameraViewSector takes a four-cornered 2D
 * area and precomputes each edge's midpoint and unit normal. It uses them to turn a point into
 * 0..1 fractions across its two pairs of opposite edges, which IsInside tests. FollowPanCYVATRA
 * keeps a CameraState that gates look-at rotation and moves its transform with Go tweens toward
 * centerCamera, completeCamera or any given position or rotation. Its world bounds rect comes from
 * restrictionMin and restrictionMax. Its own position and rotation tweens all run time-scale
 * independent.
 */
using System;
using elbeRo.Extensions;
using elbeRo.Math;
using elbeRo.Singleton;
using CYVATRA.Game.Dolphin;
using UnityEngine;

/// <summary>
/// Quad given as four corners; edge i runs from vertices[(i+3)%4] to vertices[i], and mids[i] and
/// normals[i] are that edge's midpoint and unit right normal.
/// </summary>
public sealed class CameraViewSector
{
	public Vector2[] vertices = new Vector2[]{ Vector2.zero , Vector2.zero, Vector2.zero, Vector2.zero };
	public Vector2[] normals = new Vector2[]{ Vector2.right, Vector2.right, Vector2.right, Vector2.right };
	public Vector2[] mids = new Vector2[]{ Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero };
	
	public CameraViewSector(Vector2[] verts)
	{
		// The caller's array is stored by reference, not copied, and must hold at least four
		// points; mids and normals are filled in place.
		vertices = verts;
		
		var d = (vertices[0]-vertices[3]);
		mids[0] = vertices[3] + d * 0.5f;
  normals[0] = d.RightNormal().normalized;
  d = (vertices[1]-vertices[0]);
  mids[1] = vertices[0] + d * 0.5f;
  normals[1] = d.RightNormal().normalized;
  
  d = (vertices[2]-vertices[1]);
  mids[2] = vertices[1] + d * 0.5f;
  normals[2] = d.RightNormal().normalized;
  
  d = (vertices[3]-vertices[2]);
  mids[3] = vertices[2] + d * 0.5f;
  normals[3] = d.RightNormal().normalized;
	}

	/// <summary>
	/// Fraction of the way from edge 0 to edge 2: d1 and d2 are signed distances of p along each
	/// edge's normal, e.g. d1 = 1 and d2 = 3 give 0.25; IsInside treats results below 0 or above 1
	/// as outside.
	/// </summary>
	public float CalcUnitLengthSector(Vector2 p)
	{
		var v1 = p-vertices[0];
		var v2 = p-vertices[2];
		float d1 = Vector2.Dot(v1, normals[0]);
		float d2 = Vector2.Dot(v2, normals[2]);
		return d1 / (d1 + d2);
	}
	
	/// <summary>
	/// Same ratio across the other pair, from edge 1 to edge 3.
	/// </summary>
	public float CalcUnitWidthSector(Vector2 p)
	{
		var v1 = p-vertices[1];
		var v2 = p-vertices[3];
		float d1 = Vector2.Dot(v1, normals[1]);
		float d2 = Vector2.Dot(v2, normals[3]);
		return d1 / (d1 + d2);
	}

	/// <summary>
	/// Returns as soon as the length ratio fails, without computing the width ratio.
	/// </summary>
	public bool IsInside(Vector2 p)
	{
		var unitLength = CalcUnitLengthSector(p);
		if(unitLength< 0 || unitLength > 1) return false;
		
		var unitWidth = CalcUnitWidthSector(p);
		if(unitWidth < 0 || unitWidth > 1) return false;
		
		return true;
	}
	
	/// <summary>
	/// Outline in red, and each unit normal in blue starting from its edge midpoint.
	/// </summary>
	public void DrawDebug()
	{
		Debug.DrawLine(vertices[0],vertices[1],Color.red);
		Debug.DrawLine(vertices[1],vertices[2],Color.red);
		Debug.DrawLine(vertices[2],vertices[3],Color.red);
		Debug.DrawLine(vertices[3],vertices[0],Color.red);
		
		Debug.DrawLine(mids[0],mids[0]+normals[0], Color.blue);
		Debug.DrawLine(mids[1],mids[1]+normals[1], Color.blue);
		Debug.DrawLine(mids[2],mids[2]+normals[2], Color.blue);
		Debug.DrawLine(mids[3],mids[3]+normals[3], Color.blue);
	}
}

[AddComponentMenu("CYVATRA/UI/FollowPanCYVATRA")]
public sealed class FollowPanCYVATRA : FollowPan
{
	/// <summary>
	/// ComputeLookAt applies look-at rotation only in Default, or in ShowTarget when useLookAt is
	/// set.
	/// </summary>
	public enum CameraState
	{
		Default,
		
		ShowTarget,
		
		ShowCenter,
		
		MoveTo
		
	}
	
	/// <summary>
	/// Pose that ShowCenter and ShowCenterImmediately move to; both skip the move when this is
	/// unassigned.
	/// </summary>
	[SerializeField] private Transform centerCamera;
	
	/// <summary>
	/// Pose for MoveToComplete, which reads it without a null check, so it must be assigned before
	/// that call.
	/// </summary>
	[SerializeField] private Transform completeCamera;
	
	/// <summary>
	/// Lower-left corner of the rect GetWorldBounds returns; restrictionMax is the opposite corner.
	/// </summary>
	[SerializeField] private Vector2 restrictionMin;
	
	[SerializeField] private Vector2 restrictionMax;
	
	private DolphinControls controls;
	
	public CameraState State { get { return cameraState; } set { SetState(value); } }
	
	private CameraState cameraState;
	
	/// <summary>
	/// Set in Awake only by the component whose camera is Camera.main; OnDestroy clears it only
	/// from that same instance.
	/// </summary>
	public static FollowPanCYVATRA main { get; private set; }
	
	#region Mono Methods
	protected override void Awake ()
	{
		base.Awake ();
		
		if (Camera.main == this.cachedCamera) main = this;
	}
	
	void Start () 
	{
		// Reads Camera.main rather than cachedCamera, so the sort mode goes to the main camera.
		Camera.main.transparencySortMode = TransparencySortMode.Orthographic;
		this.controls = MonoBehaviourSingleton<Dolphin>.Instance.Controls;
	}

	void OnDestroy ()
	{
		if (FollowPanCYVATRA.main == this) 
		{
			FollowPanCYVATRA.main = null;
		}
		// Stops any tween still driving this transform once the component is gone.
		Go.killAllTweensWithTarget(cachedTransform);
	}
	
	protected override void OnDrawGizmos ()
	{
		base.OnDrawGizmos ();
		
		// Corners of the bounds rect at planeZOrigin; the (i+1)%4 wrap closes the outline from
		// corner 3 back to corner 0.
		var corners = this.GetWorldBounds().GetWorldPoints(new Vector3(0,0,planeZOrigin), Quaternion.identity, Vector3.one);
		
		for (int i = 0; i < 4; i++)
		{
			Debug.DrawLine(corners[i], corners[(i+1)%4], Color.red);		
		}
	}
	#endregion
	
	#region Callbacks
	protected override bool ComputeLookAt(ref Quaternion lookAt)
	{
		// In ShowCenter and MoveTo the base is never called and false is returned, so no look-at
		// rotation is computed during those moves.
		return (State == CameraState.Default || (State == CameraState.ShowTarget && base.useLookAt)) && base.ComputeLookAt(ref lookAt);
	}
	
	protected override Rect GetWorldBounds ()
	{
		// Negative when restrictionMax lies below restrictionMin on that axis, giving a rect with
		// negative size.
		var w = restrictionMax.x - restrictionMin.x;
		var h = restrictionMax.y - restrictionMin.y;
		return new Rect(restrictionMin.x, restrictionMin.y, w, h);
	}
	#endregion

	public void ShowCenterImmediately()
	{
		// Resets the state and kills tweens before the snap, so an unfinished ShowCenter or MoveTo
		// tween does not keep moving the camera afterwards.
		this.SetState(CameraState.Default);
		Go.killAllTweensWithTarget(cachedTransform);
		if (centerCamera)
		{
			this.cachedTransform.position = centerCamera.position;
			this.cachedTransform.rotation = centerCamera.rotation;
		}
	}
	
	public void ShowCenter(Action onComplete = null)
	{
		TimeManager.SetTimeScale(1f, null, null, true, 1f, GoEaseType.ExpoIn);
		base.forcedZoom = 1f;
		// SetTarget with null leaves the state alone, so the SetState(ShowCenter) that follows is
		// what turns look-at off during the two-second glide.
		this.SetTarget(null, false);
		this.SetState(CameraState.ShowCenter);
		if (centerCamera)
		{
			Go.to(this.cachedTransform, 2f, new GoTweenConfig()
				.position(centerCamera.position, false)
				.setEaseType(GoEaseType.QuadInOut)
				.setUpdateType(GoUpdateType.TimeScaleIndependentUpdate)
				.rotation(centerCamera.rotation, false)
				.onComplete((goTween)=>{ 
					// The caller's callback runs while the state is still ShowCenter; Default is
					// set only after it returns.
					Restrict = true;	
					if (onComplete != null) onComplete ();
					this.SetState(CameraState.Default);
				}));
		}else{
			// Without centerCamera the same completion steps run at once, so onComplete is called
			// before ShowCenter returns.
			Restrict = true;
			if (onComplete != null) onComplete ();
			this.SetState(CameraState.Default);
		}
	}
	
	public GoTween MoveTo(Vector3 position, bool useTween = true, Action onComplete = null, float time = 0f)
	{
		TimeManager.SetTimeScale(1f, null, null, true, 1f, GoEaseType.ExpoIn);
		base.forcedZoom = 1f;
		this.SetTarget(null, false);
		// Restrict stays off after the move; of the methods here, only ShowCenter turns it back
		// on.
		this.Restrict = false;
		// Needs both useTween and a positive time; otherwise the position snaps and onComplete
		// runs immediately. The MoveTo state is set only in the tweened case, and nothing here
		// resets it when that tween ends.
		if (useTween && time > 0f)
		{
			this.SetState(CameraState.MoveTo);
			// Built with the constructor rather than Go.to and returned; SetTarget, for one,
			// passes such a tween to FlowTween to run it.
			return new GoTween(this.cachedTransform, time, new GoTweenConfig()
				.position(position, false)
				.setEaseType(GoEaseType.QuadInOut)
				.setUpdateType(GoUpdateType.TimeScaleIndependentUpdate)
				.onComplete((goTween)=>{ 
					if (onComplete != null) onComplete ();
				}), null);
		}else{
			this.cachedTransform.position = position;
			if (onComplete != null) onComplete ();
		}
		// Reached only by the immediate branch.
		return null;
	}

	/// <summary>
	/// Same tween-or-snap rule as MoveTo, but it leaves time scale, zoom, target, Restrict and
	/// state untouched.
	/// </summary>
	public GoTween RotateTo(Quaternion rotation, bool useTween = true, Action onComplete = null, float time = 0f)
	{		
		if (useTween && time > 0f)
		{
			return new GoTween(this.cachedTransform, time, new GoTweenConfig()
				.rotation(rotation, false)
				.setEaseType(GoEaseType.QuadInOut)
				.setUpdateType(GoUpdateType.TimeScaleIndependentUpdate)
				.onComplete((goTween)=>{ 
					if (onComplete != null) onComplete ();
				}), null);
		}else{
			this.cachedTransform.rotation = rotation;
			if (onComplete != null) onComplete ();
		}
		return null;
	}
	
	/// <summary>
	/// Every tween is inserted at time 0, so they run in parallel and onComplete fires once, when
	/// the whole flow finishes.
	/// </summary>
	public void FlowTween(Action onComplete = null, params GoTween[] tweens)
	{
		var flow = new GoTweenFlow(new GoTweenCollectionConfig().onComplete((goTween) => {
			if (onComplete != null) onComplete ();
		}));
		for (int i = 0, _len = tweens.Length; i < _len; i++)
		{
			flow.insert(0f, tweens[i]);
		}
		flow.play();
	}
	
	#region Outer Settings APi
	private void SetState(CameraState s)
	{
		this.cameraState = s;
	}
	
	public override void SetTarget (Transform targetTransform, bool? useLookAt = null)
	{
		// Base runs first; the rest acts only for a non-null target.
		base.SetTarget(targetTransform, useLookAt);
		if (targetTransform)
		{
			if (useLookAt.HasValue)
			{
				// The explicit flag overrides useLookAt, so the check below and ComputeLookAt both
				// see it.
				this.useLookAt = useLookAt.Value;
			}
			if (!this.useLookAt)
			{
				// Without look-at, the camera eases back to identity rotation over two seconds.
				this.FlowTween(null, this.RotateTo(Quaternion.identity, true, null, 2f));
			}
			// A null target skips this and leaves the state as it was.
			this.SetState(CameraState.ShowTarget);
		}
	}
	
	public void MoveToComplete()
	{
		// Kills tweens first so a running MoveTo tween cannot pull the camera away after the snap.
		Go.killAllTweensWithTarget(cachedTransform);
		this.cachedTransform.position = this.completeCamera.transform.position;
		this.cachedTransform.rotation = this.completeCamera.transform.rotation;
	}
	#endregion
}
