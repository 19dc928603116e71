using System.Collections.Generic;
using CYVATRA.Game;
using CYVATRA.Game.Dolphin;
using CYVATRA.Level;
using CYVATRA.Multiplayer.Level;
using UnityEngine;

namespace CYVATRA.Multiplayer
{
    /// <summary>
    /// Moves the ghost along its recording: each trickset of the party replays the ghost's path of
    /// the same trickset (by its place in the level's order), from the moment the trickset is
    /// spawned. The ghost is kinematic while a trickset runs (MultiplayerTrickset.Activate); once
    /// it is finished the ghost is handed back to physics, so that it sinks into the water for
    /// the next one.
    /// </summary>
    [AddComponentMenu("CYVATRA/Multiplayer/Ghost Controls")]
    public sealed class GhostControls : AgentComponent, IPlayerControls
    {
        [SerializeField]
        [Tooltip("Seconds a bounce takes the ghost off its recorded path")]
        private float bounceDuration = 0.5f;

        private Trickset playingTrickset;
        private GhostTricksetRecording recording;
        private float playbackTime;
        private bool released;

        public Quaternion LookRotation { get; private set; }
        public bool UpdateRotation { get; set; }
        public bool InputEnabled { get; set; }

        protected override void Awake()
        {
            base.Awake();
            Initialize();
        }

        /// <summary>
        /// Restarts the playback: the next running trickset replays from its beginning.
        /// </summary>
        public void Initialize()
        {
            playingTrickset = null;
            recording = null;
            playbackTime = 0f;
            released = false;
            LookRotation = cachedTransform.rotation;
            UpdateRotation = true;
            InputEnabled = true;
        }

        /// <summary>
        /// Physics carries the ghost off its path for bounceDuration; its recorded time runs on
        /// meanwhile, and it then takes up its path where the recording is.
        /// </summary>
        public void Bounce(Vector3 force)
        {
            Rigidbody body = Agent.CachedRigidbody;
            bool kinematic = body.isKinematic;

            InputEnabled = false;
            body.isKinematic = false;
            body.AddForce(force, ForceMode.Impulse);
            elbeRo.General.Coroutine.WaitForSeconds(bounceDuration, () =>
            {
                body.isKinematic = kinematic;
                InputEnabled = true;
            });
        }

        private void FixedUpdate()
        {
            PlayableLevelController controller = LevelManager.CurrentLevelController;
            GhostData data = GhostManager.CurrentGhostData;
            if (CYVATRAGame.Paused || !controller || controller.CurrentObjectives == null || data == null || data.TricksetData == null)
            {
                return;
            }

            if (controller.CurrentTrickset != playingTrickset)
            {
                // Recordings are kept by the trickset's place in the level's order, not in the
                // party's shuffled one.
                MultiplayerLevelController multiplayer = controller as MultiplayerLevelController;
                int index = multiplayer != null ? multiplayer.GetOrderedIndex() : controller.CurrentTricksetIndex;
                playingTrickset = controller.CurrentTrickset;
                recording = index >= 0 && index < data.TricksetData.Count ? data.TricksetData[index] : null;
                playbackTime = 0f;
            }

            if (controller.CurrentTricksetFinished)
            {
                Release();
                return;
            }
            released = false;

            if (recording == null || recording.TimePoints == null || recording.TimePoints.Count == 0)
            {
                return;
            }

            playbackTime += Time.fixedDeltaTime;
            if (InputEnabled)
            {
                Follow(GetRecordedPosition(recording.TimePoints, playbackTime));
            }
        }

        private void Follow(Vector3 position)
        {
            Rigidbody body = Agent.CachedRigidbody;
            Vector3 direction = position - body.position;

            // Faces where it moves, its up kept in the plane of the show like the dolphin's.
            if (direction.sqrMagnitude > 0.0001f)
            {
                LookRotation = Quaternion.LookRotation(direction.normalized, new Vector3(-direction.y, direction.x, 0f));
            }

            body.MovePosition(position);
            if (UpdateRotation)
            {
                body.MoveRotation(LookRotation);
            }
        }

        /// <summary>
        /// Once per finished trickset: gravity and buoyancy take over the ghost.
        /// </summary>
        private void Release()
        {
            if (!released)
            {
                released = true;
                Agent.CachedRigidbody.isKinematic = false;
                Agent.CachedRigidbody.useGravity = true;
                Agent.Buoyancy.EnableBuoyancy = true;
            }
        }

        /// <summary>
        /// Interpolates between the time points around time. Before the first point the ghost is
        /// at the first, after the last at the last.
        /// </summary>
        private static Vector3 GetRecordedPosition(List<TimePoint> points, float time)
        {
            int next = points.FindIndex(p => p.Time > time);
            if (next < 0)
            {
                return points[points.Count - 1].Position;
            }
            if (next == 0)
            {
                return points[0].Position;
            }

            TimePoint from = points[next - 1], to = points[next];
            return Vector3.Lerp(from.Position, to.Position, (time - from.Time) / (to.Time - from.Time));
        }
    }
}
