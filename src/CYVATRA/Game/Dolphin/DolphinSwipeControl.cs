/*
 * Turns finger swipes into forces on the dolphin and draws a trail under each swipe. Update runs
 * UpdateSwipe, which keeps one trail and one world velocity per finger id from SwipeManager, then
 * averages those velocities into swipeSpeed and sets swipeState. FixedUpdate scales swipeSpeed by
 * the swipe settings and applies it as water force when the dolphin is more than half submerged,
 * or otherwise as air force, with a double-jump boost from the power-up. Trails come from a stack
 * of idle renderers or from the pool, and trailInstances records every pooled one so
 * ReturnAllTrailsToPool can release them.
 */
using UnityEngine;
using System.Collections.Generic;
using elbeRo.Extensions;
using elbeRo.Input;
using elbeRo.Rendering;
using elbeRo.Pooling;
using elbeRo.Audio;
using CYVATRA.PowerUp;
using elbeRo.Singleton;
using System.Collections;

namespace CYVATRA.Game.Dolphin
{
    [System.Serializable]
    public class DolphinSwipeControl : ControlsScheme
    {
        protected SwipeInput swipeInput = new SwipeInput();

        public GameObject SwipeTrailPrefab;

        /// <summary>
        /// Idle trail renderers ready for reuse; finished swipes push theirs here.
        /// </summary>
        protected Stack<ExtendedTrailRenderer> trailCache = new Stack<ExtendedTrailRenderer>();

        /// <summary>
        /// Trail and world-space velocity per active finger id; HasInput reads the velocity map.
        /// </summary>
        protected Dictionary<int, ExtendedTrailRenderer> activeTrails = new Dictionary<int, ExtendedTrailRenderer>();
        protected Dictionary<int, Vector3> swipeWorldVelocities = new Dictionary<int, Vector3>();
        protected Vector3 swipeSpeed = Vector3.zero;
        protected SwipeState swipeState = SwipeState.Idle;
        /// <summary>
        /// Trail widths read from the prefab in OnEnable, used as the full widths the fade reduces
        /// from.
        /// </summary>
        protected float m_startLineWidth;
        protected float m_endLineWidth;
        /// <summary>
        /// swipeState from the previous Update, used to spot a swipe that has just begun.
        /// </summary>
        private SwipeState lastSwipeState = SwipeState.Idle;
        /// <summary>
        /// Finger ids gathered while iterating and removed afterwards, since activeTrails cannot
        /// change while it is being enumerated.
        /// </summary>
        private List<int> removeTrails = new List<int>();
        private List<GameObject> trailInstances = new List<GameObject>();

        public override bool HasInput 
        { 
            get
            {
                return swipeWorldVelocities.Keys.Count > 0;
            }
        }

        /// <summary>
        /// Converts a screen point at a depth equal to the camera-to-dolphin distance, so the world
        /// point lands about as far from the camera as the dolphin.
        /// </summary>
        protected Vector3 GetWorldPosition( Vector2 screenPos  )
        {
            return Camera.main.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, (Camera.main.transform.position - controls.cachedTransform.position).magnitude));
        }

        /// <summary>
        /// The first pass gives each new finger a trail, reused from trailCache when possible. The
        /// second pass updates or retires each tracked finger; a finger is kept only while its
        /// swipe exists and is shorter than swipeLength.
        /// </summary>
        protected virtual void UpdateSwipe()
        {

            foreach (Swipe swipe in SwipeManager.Swipes)
            {
                int fingerId = swipe.FingerId;

                if (!activeTrails.ContainsKey(fingerId))
                {
                    ExtendedTrailRenderer trailEffect = null;

                    if (trailCache.Count > 0)
                    {
                        trailEffect = trailCache.Pop();
                    }
                    else
                    {
                        GameObject trailObject = GameObjectPool.Instantiate(SwipeTrailPrefab);
                        trailEffect = trailObject.GetComponent<ExtendedTrailRenderer>();
                        trailInstances.Add(trailObject);
                    }

                    trailEffect.cachedTransform.localPosition = GetWorldPosition(swipe.Position);
                    trailEffect.Reset();
                    trailEffect.emit = true;
                    activeTrails[fingerId] = trailEffect;

                    // The swim sound starts on a swipe's first frame, only when the dolphin is
                    // more than half under water, at the current SFX volume.
                    if (controls.Agent.Buoyancy.submerged > 0.5f)
                    {
                        var source = controls.GetComponent<AudioSource>();
                        if (!source.isPlaying)
                        {
                            source.volume = AudioManager.GetVolume(AudioManager.sfxCategoryId, true);
                            source.Play();
                        }
                    }
                }
                
            }

            foreach (KeyValuePair<int, ExtendedTrailRenderer> entry in activeTrails)
            {
                ExtendedTrailRenderer trail = entry.Value;
                int fingerId = entry.Key;
                Swipe swipe = SwipeManager.GetSwipe(fingerId);

                if (swipe != null)
                {
                    var effectLength = swipeInput.swipeLength;
                    if (swipe.Duration < effectLength)
                    {
                        if( trail.activeTrail != null )
                        {
                            // effectPercentage grows as the swipe nears swipeLength, and the
                            // outQuad reduction scaled by it is subtracted from the prefab widths,
                            // so the trail thins over the swipe.
                            var effectPercentage = (Time.time - swipe.StartTime) / swipeInput.swipeLength;
                            var reduceStartLineWith = Easing.outQuad(swipe.Duration, 0.0f, m_startLineWidth * effectPercentage, effectLength);
                            var reduceEndLineWidth = Easing.outQuad(swipe.Duration, 0.0f, m_endLineWidth * effectPercentage, effectLength);
                            trail.activeTrail.startWidth = m_startLineWidth - reduceStartLineWith;
                            trail.activeTrail.endWidth = m_endLineWidth - reduceEndLineWidth;
                        }

                        swipeWorldVelocities[fingerId] = Vector3.zero;

                        Vector3 pos = trail.cachedTransform.position;
                        Vector3 newPos = GetWorldPosition(swipe.Position);
                        // Velocity is the world distance the trail moved since the last frame over
                        // deltaTime: moving 0.5 units in a 0.02 s frame gives 25 units per second.
                        Vector3 progression = (newPos - pos) / Time.deltaTime;
                        swipeWorldVelocities[fingerId] = progression;
                        trail.cachedTransform.localPosition = newPos;
                        continue;
                    }
                    
                }

                // Ended or over-long swipes stop emitting, return their trail to the cache and
                // lose their velocity, so they no longer count toward HasInput or swipeSpeed.
                trail.emit= false;
                trailCache.Push(trail);
                removeTrails.Add(fingerId);
                swipeWorldVelocities.Remove(fingerId);
            }

            for (int i = removeTrails.Count, j = 0; j < i; j++)
            {
                activeTrails.Remove(removeTrails[j]);
            }
            removeTrails.Clear();
        }

        public override void OnDisable()
        {
            ClearSwipes();
        }

        /// <summary>
        /// swipeSpeed is the mean of the per-finger velocities: two fingers at (10, 0, 0) and (0,
        /// 20, 0) give (5, 10, 0). With no fingers it stays zero and swipeState becomes Idle.
        /// </summary>
        public override void Update()
        {
            UpdateSwipe();
            swipeSpeed = Vector3.zero;
            lastSwipeState = swipeState;
            swipeState = SwipeState.Idle;
            var swipeCount = swipeWorldVelocities.Count;
            if ( swipeCount > 0 )
            {
                foreach ( var speed in swipeWorldVelocities.Values)
                {
                    swipeState = SwipeState.Running;
                    swipeSpeed += speed;
                }
                swipeSpeed /= swipeCount;
            }
        }

        /// <summary>
        /// The out values are the body's current state; this scheme acts only by adding forces and
        /// setting drag.
        /// </summary>
        public override void FixedUpdate(out Vector3 velocity, out Vector3 angularVelocity, out Quaternion look)
        {
            Rigidbody rigid = controls.Agent.CachedRigidbody;
            angularVelocity = rigid.angularVelocity;
            velocity = rigid.velocity;
            look = controls.LookRotation;

            Vector3 dir = swipeSpeed * swipeInput.swipeForceModifier;
            var doubleJump = PowerUpManager.Instance.GetPowerUp(PowerUpType.DoubleJump) as DoubleJump;
			if (doubleJump == null ) 
			{ 
				Debug.LogError("Double Jump does not exist");
			}
            var powerUpActive = PowerUpManager.Instance.IsPowerUpActive(PowerUpType.DoubleJump);
            // In water the swipe drives the body, and any available double jump is cleared and
            // reset.
            if (controls.Agent.Buoyancy.submerged > 0.5f)
            {
                AddMovementForce(dir);
                if (doubleJump.Available)
                {
                    doubleJump.CurrentTime = 0;
                    doubleJump.Available = false;
                    doubleJump.UsedEffectPlayed = false;
                    doubleJump.Started = false;
                }
            }
            else
            {
                List<GoTween> existingAnimations = Go.tweensWithTarget(Dolphin.Instance.transform, false);

                // A boost needs an available double jump still within its Time, a running swipe
                // whose scaled dir.y is above 100, and no tweens on the dolphin's transform.
                if (doubleJump.Available && doubleJump.CurrentTime <= doubleJump.Time && swipeState == SwipeState.Running && dir.y > 100 && existingAnimations.Count <= 0)
                {
                    doubleJump.Started = true;

                    if (!doubleJump.UsedEffectPlayed)
                    {
                        doubleJump.ShowUsedEffect(rigid);
                        doubleJump.UsedEffectPlayed = true;
                    }
                    
                    // A falling or level body gets its vertical speed set to 1 before the boost
                    // force is added.
                    if (rigid.velocity.y <= 0)
                    {
                        Vector3 vel = rigid.velocity;
                        vel.y = 1;
                        rigid.velocity = vel;
                    }

                    AddMovementForce(dir);
                    doubleJump.CurrentTime += Time.deltaTime;

                    // A swipe that began this frame pushes CurrentTime past Time, so the boost
                    // runs this one step and fails the Time check afterwards.
                    if(lastSwipeState == SwipeState.Idle)
                    {
                        doubleJump.CurrentTime = doubleJump.Time + 1;
                        doubleJump.Started = false;
                    }
                }
                else if (doubleJump.Available == false && lastSwipeState == SwipeState.Idle && swipeState == SwipeState.Running && powerUpActive)
                {
                    doubleJump.Available = true;
                }
                else
                {

                    // This is plain air steering. Clamping dir.y between itself and 0 keeps it at
                    // most 0: 30 becomes 0 and -30 stays -30, so in air a swipe can push down or
                    // sideways but never up.
                    rigid.drag = swipeInput.swipeAirDrag;

                    Vector2 force = new Vector2(swipeInput.swipeAirForce, swipeInput.swipeAirForce);
                    force *= (swipeState != SwipeState.Running) ? 0 : swipeInput.swipePower; 
                    dir.y = Mathf.Clamp(dir.y, dir.y, 0);
                    
                    controls.Agent.CachedRigidbody.AddForce(new Vector3(dir.x * force.x, dir.y * force.y, 0), ForceMode.Acceleration);

                }

                

                
            }
		}
        

        /// <summary>
        /// Sets water drag and adds acceleration scaled on both axes by swipeWaterForce times
        /// swipePower; with no running swipe the factor is 0 and only the drag change remains.
        /// </summary>
        private void AddMovementForce(Vector3 dir)
        {
            var rigid = controls.Agent.CachedRigidbody;
            rigid.drag = swipeInput.swipeWaterDrag;

            Vector2 waterforce = new Vector2(swipeInput.swipeWaterForce, swipeInput.swipeWaterForce);
            waterforce *= (swipeState != SwipeState.Running) ? 0 : swipeInput.swipePower;
            rigid.AddForce(new Vector3(dir.x * waterforce.x, dir.y * waterforce.y, 0), ForceMode.Acceleration);
        }

        public override void OnPause(bool pause)
        {
			ClearSwipes();
        }

        /// <summary>
        /// Releases all pooled trails and empties every swipe map, the idle stack and SwipeManager,
        /// leaving the scheme Idle.
        /// </summary>
        protected void ClearSwipes()
        {
            ReturnAllTrailsToPool();
            activeTrails.Clear();
            swipeWorldVelocities.Clear();
            trailCache.Clear();
            swipeState = SwipeState.Idle;
            SwipeManager.Reset();
        }
		
		public override void Awake()
		{
			
		}

		/// <summary>
		/// Puts the body back on the z = 0 plane after each frame.
		/// </summary>
		public override void LateUpdate()
		{
			Rigidbody rigid = controls.Agent.CachedRigidbody;
            Vector3 position = rigid.position;
            position.z = 0;
            rigid.MovePosition( position );			
		}

		/// <summary>
		/// SwipeTrailPrefab must carry an ExtendedTrailRenderer, whose widths become the fade's
		/// starting widths.
		/// </summary>
		public override void OnEnable()
		{	
            ExtendedTrailRenderer trailprefab = SwipeTrailPrefab.GetComponent<ExtendedTrailRenderer>();
            m_startLineWidth = trailprefab.startWidth;
            m_endLineWidth = trailprefab.endWidth;
        }
		
		public override void Start()
		{
			swipeInput.Initialize();
		}

		public override void OnDestroy()
		{
            ReturnAllTrailsToPool();
        }

        private void ReturnAllTrailsToPool()
        {
            for( int i = trailInstances.Count, j = 0; j < i; j++ )
            {
                GameObjectPool.ReturnToPool(trailInstances[j]);
            }
            trailInstances.Clear();
        }
	}
}
