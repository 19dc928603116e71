/*
 * Lets a finger drag the dolphin while it is at least half submerged, and hands control back to
 * the inherited swipe scheme when it is not. Start builds a kinematic controller object. StartDrag
 * attaches a SpringJoint from that controller to the dolphin's Rigidbody, UpdateDrag moves and
 * turns the controller to the tracked finger each frame, and StopDrag destroys the joint again.
 * currentFinger holds the tracked finger id, with -1 meaning none, and is shared by all three.
 * Positions are flattened onto z = 0 so both the pull and the body stay in the play plane.
 */
using UnityEngine;
using elbeRo.Extensions;
using elbeRo.Input;
using elbeRo.Rendering;

namespace CYVATRA.Game.Dolphin
{
    [System.Serializable]
    public sealed class DolphinJointControl : DolphinSwipeControl
    {
        private SpringJoint joint;
        private GameObject jointController;
        private JointDrive driveWater;
        private Quaternion startRotation;
        private Vector3 startForward;

        public float damper = 0.7f;
        public float spring = 10.0f;
        public float maxForce = 1000.0f;

        /// <summary>
        /// Id of the finger driving the drag; -1 while no drag is running, which is what lets
        /// UpdateDrag start a new one.
        /// </summary>
        private int currentFinger = -1;

        /// <summary>
        /// Starts a drag with the first listed finger when none is tracked, ends it once no touches
        /// remain, then places the controller on the tracked finger. Example: dolphin at (0, 0, 2)
        /// and a touch world point of (3, 4, 5) give position (3, 4, 0) and direction (3, 4, -2),
        /// flattened to (3, 4, 0), so the controller faces from the dolphin toward the finger. If
        /// the tracked finger lifts while another stays down, no branch matches and the controller
        /// stays where it was.
        /// </summary>
        private void UpdateDrag()
        {

            if (currentFinger == -1 && (elbeRo.Input.InputHelper.TouchCount > 0))
            {
                foreach (var fingerId in elbeRo.Input.InputHelper.FingerIds)
                {
                    StartDrag(fingerId);
                    break;
                }
            }

            else if (elbeRo.Input.InputHelper.TouchCount == 0)
            {
                StopDrag();
                return;
            }

            foreach (var fingerId in elbeRo.Input.InputHelper.FingerIds)
            {
                if (fingerId == currentFinger)
                {
                    Vector3 position = GetWorldPosition(elbeRo.Input.InputHelper.GetTouchLocation(currentFinger));
                    position.z = 0;
                    Vector3 direction = position - controls.cachedTransform.position;
                    direction.z = 0;

                    Quaternion rotation = Quaternion.LookRotation(direction, controls.cachedTransform.up);

                    jointController.transform.rotation = rotation;
                    jointController.transform.position = position;

                    // Tilts the controller around the dolphin's right axis by the negative of the
                    // pitch captured at drag start or on leaving water.
                    jointController.transform.RotateAroundLocal(controls.cachedTransform.right, -startRotation.eulerAngles.x);

                    break;
                }
            }
        }

        /// <summary>
        /// currentFinger is set before the nested UpdateDrag call, so that call skips its start
        /// branch and only positions the controller. Each drag adds a fresh SpringJoint to the
        /// controller, and StopDrag removes it.
        /// </summary>
        private void StartDrag(int fingerId)
        {
            currentFinger = fingerId;

            // Empties the inherited swipe trails and velocities so swipe state does not carry into
            // the drag.
            ClearSwipes();

            Vector3 position = GetWorldPosition(elbeRo.Input.InputHelper.GetTouchLocation(currentFinger));
            position.z = 0;


            startForward = controls.cachedTransform.forward;
            startForward.z = 0;
            startRotation = Quaternion.LookRotation(startForward, controls.cachedTransform.up);

            jointController.transform.position = position;


            // The joint sits on the controller and pulls the connected dolphin body toward it; the
            // spring only acts once their distance leaves the 0.5 to 1.0 range.
            joint = jointController.AddComponent<SpringJoint>();
            joint.connectedBody = controls.GetComponent<Rigidbody>();

            joint.spring = spring;
            joint.damper = damper;

            joint.minDistance = 0.5f;
            joint.maxDistance = 1.0f;

            UpdateDrag();

            // The swim sound starts only if the dolphin is more than half under water and the
            // source is not already playing.
            if (controls.Agent.Buoyancy.submerged > 0.5f)
            {
                if (!controls.GetComponent<AudioSource>().isPlaying)
                    controls.GetComponent<AudioSource>().Play();
            }
        }

        /// <summary>
        /// Only the joint is destroyed, so the controller object is kept for the next drag;
        /// resetting currentFinger lets any finger start again.
        /// </summary>
        private void StopDrag()
        {
            if (joint)
            {
                Object.Destroy(joint, 0);
                joint = null;
            }

            currentFinger = -1;
        }

        /// <summary>
        /// Below half submersion the drag is cut and swipe handling runs instead; at 0.5 or more,
        /// joint dragging runs and swipe handling is skipped.
        /// </summary>
        public override void Update()
        {
            if (controls.Agent.Buoyancy.submerged < 0.5f)
            {
                StopDrag();

                base.Update();
                return;
            }
            UpdateDrag();
        }

        public override void LateUpdate()
        {
            base.LateUpdate();
        }

        /// <summary>
        /// The out values first take the body's current state. Out of water, the base swipe physics
        /// overwrite them; in water, the joint does the moving, so this only sets drag and pins z
        /// to 0.
        /// </summary>
        public override void FixedUpdate(out Vector3 velocity, out Vector3 angularVelocity, out Quaternion look)
        {
            Rigidbody rigid = controls.GetComponent<Rigidbody>();
            velocity = rigid.velocity;
            angularVelocity = rigid.angularVelocity;
            look = controls.LookRotation;

            if (controls.Agent.Buoyancy.submerged < 0.5f)
            {
                base.FixedUpdate(out velocity, out angularVelocity, out look);
                return;
            }

            rigid.drag = 0.4f;
            look = controls.LookRotation;

            Vector3 position = rigid.position;
            position.z = 0;
            rigid.MovePosition(position);
        }

        /// <summary>
        /// Values read from ConfigGlobals replace the inspector defaults of damper, spring and
        /// maxForce. The controller is kinematic with gravity off and z frozen, so it moves only
        /// where UpdateDrag puts it.
        /// </summary>
        public override void Start()
        {
            base.Start();

            ConfigGlobals.Init();
            damper = ConfigGlobals.GetFloat(ControlGlobals.JointDamping);
            spring = ConfigGlobals.GetFloat(ControlGlobals.JointSpring);
            maxForce = ConfigGlobals.GetFloat(ControlGlobals.JointMaxForce);

            jointController = new GameObject("JointController");
            var controllerRigid = jointController.AddComponent<Rigidbody>();
            controllerRigid.isKinematic = true;
            controllerRigid.useGravity = false;
            controllerRigid.constraints = RigidbodyConstraints.FreezePositionZ;


            driveWater = default(JointDrive);
            driveWater.mode = JointDriveMode.Position;
            driveWater.positionDamper = damper;
            driveWater.positionSpring = spring;
            // The force cap scales with the dolphin's mass: maxForce 1000 and mass 2 give 2000.
            driveWater.maximumForce = maxForce * controls.GetComponent<Rigidbody>().mass;
        }

        public override void Awake()
        {
            base.Awake();
        }

        /// <summary>
        /// The buoyancy handlers added here are removed in OnDisable, keeping the subscriptions
        /// paired.
        /// </summary>
        public override void OnEnable()
        {
            base.OnEnable();
            controls.Agent.Buoyancy.OnLeftWater += HandleLeftWater;
            controls.Agent.Buoyancy.OnEnteredWater += HandleEnteredWater;
        }

        /// <summary>
        /// Refreshes the flattened heading and its rotation from the dolphin's pose at the moment
        /// it leaves water.
        /// </summary>
        void HandleLeftWater()
        {
            startForward = controls.cachedTransform.forward;
            startForward.z = 0;
            startRotation = Quaternion.LookRotation(startForward, controls.cachedTransform.up);
        }

        void HandleEnteredWater()
        {
        }

        public override void OnDisable()
        {
            base.OnDisable();
            controls.Agent.Buoyancy.OnLeftWater -= HandleLeftWater;
            controls.Agent.Buoyancy.OnEnteredWater -= HandleEnteredWater;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            if (joint)
                Object.Destroy(joint);
        }

        /// <summary>
        /// Pausing ends any drag after the base has cleared the swipes.
        /// </summary>
        public override void OnPause(bool pause)
        {
            base.OnPause(pause);
            if (pause)
                StopDrag();
        }
    }

}
