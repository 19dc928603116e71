/*
 * A trickset in which the player traces gestures on a board and cannot steer the dolphin.
 * Instantiate creates the board prefab, subscribes to its events and can shuffle the gestures.
 * Activate shows movie bars and spawns the first gesture, and each finished gesture spawns the
 * next one. When a gesture has spawned, the code can loop a finger overlay along its shape,
 * centers the camera, and freezes the dolphin high above the scene. When the board's objective
 * completes, the movie bars fade and dolphin physics return. The audience bonus comes from the
 * board's ExpiredTime.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using elbeRo.Localization;
using elbeRo.Physics;
using elbeRo.Extensions;
using CYVATRA.UI;
using CYVATRA.Level;
using CYVATRA.Game.Dolphin;
using System;
using CYVATRA.Show.Tricks;


[AddComponentMenu("CYVATRA/Level/GMGTrickset")]
public sealed class GMGTrickset : Trickset
{
    public delegate void GestureCallback();
    public event GestureCallback OnNextGesture;

    [SerializeField]
    private GameObject gmgPrefab;
    [SerializeField]
    private Gesture[] gestures;

    [SerializeField]
    private bool shuffle;
    [SerializeField]
    private bool showTutorial;

    /// <summary>
    /// Starts at -1 so the pre-increment in SpawnNextGesture gives index 0 first.
    /// </summary>
    private int lastIndex = -1;

    // This is a reference to a GoTween
    private GoTween currentFingerTween;

    public static string GetSavePath
    {
        get
        {
            string path = Path.Combine(Application.dataPath, "Game");
            path = Path.Combine(path, "Prefabs");
            path = Path.Combine(path, "Tricksets");

            return path;
        }
    }

    /// <summary>
    /// Tighter thresholds than the obstacle trickset. An ExpiredTime of 6.2 falls under the 6.5 key
    /// and gives Awesome (4).
    /// </summary>
    static Dictionary<float, AudienceBonusData> bonusList = new Dictionary<float, AudienceBonusData>
    {  
        {4f,    new AudienceBonusData("Perfect",        10) },
	    {5f,	new AudienceBonusData("Spectacular",    8) },
	    {6f,	new AudienceBonusData("Fantastic",      6) },
	    {6.5f,	new AudienceBonusData("Awesome",        4) },
	    {7f,	new AudienceBonusData("GoodWork",       2) },
	    {7.5f,	new AudienceBonusData("AudienceLeft",   -2) },
	    {8f,	new AudienceBonusData("AudienceLeft",   -4) }, 
	    {8.5f,	new AudienceBonusData("AudienceLeft",   -8) }, 
	    {9f,	new AudienceBonusData("AudienceLeft",   -12) }, 
	    {9.5f,	new AudienceBonusData("AudienceLeft",   -16) }, 
	    {10f,	new AudienceBonusData("AudienceLeft",   -20) }, 
    };

    public GameObject gmgInstance { get; private set; }
    public GestureBoard board { get; private set; }

    /// <summary>
    /// The board's Objective is the only objective. The board must exist, so this must be read
    /// after Instantiate.
    /// </summary>
    public override List<Objective> Objectives
    {
        get
        {
            List<Objective> objectives = new List<Objective>();

            objectives.Add(board.GetComponent<Objective>());

            return objectives;
        }
    }

    /// <summary>
    /// Dolphin input stays off for the whole gesture section.
    /// </summary>
    public override bool IsDolphinInputAllowed
    {
        get
        {
            return false;
        }
    }

    public override bool ShouldSpawnBonusFish
    {
        get
        {
            var bonus = GetAudienceBonus();

            return bonus.bonus > 0.5f;
        }
    }

    public override void Instantiate(bool tween, System.Action onComplete = null)
    {
        gmgInstance = GameObject.Instantiate(gmgPrefab) as GameObject;
        gmgInstance.transform.parent = cachedTransform;

        // The GestureBoard must be on the prefab's root object. board is read by every handler
        // below.
        board = gmgInstance.GetComponent<GestureBoard>();
        
        board.OnFinishedGesture += HandleFinishedGesture;
        board.OnFinishedInput += HandleFinishedInput;
        board.OnObjectiveCompleted += HandleObjectiveCompleted;

        // Swaps every slot with a random slot in place, so the spawning sequence through lastIndex
        // follows the shuffled order.
        if (shuffle)
        {
            for (int i = 0; i < gestures.Length; i++)
            {
                int rand = UnityEngine.Random.Range(0, gestures.Length);
                Gesture tmp = gestures[i];
                gestures[i] = gestures[rand];
                gestures[rand] = tmp;
            }
        }

        if (onComplete != null)
            onComplete();
    }

    public override void Activate()
    {
        base.Activate();

        // These bars fade out again in HandleObjectiveCompleted.
        MovieBars.FadeIn(false, null);

        SpawnNextGesture();
    }

    public override void DestroyTricks(bool tween, float time)
    {
        // Removes the board; base.DestroyTricks then sets the IsDestroyed flag once.
        if (gmgInstance)
            Destroy(gmgInstance, 0f);

        base.DestroyTricks(tween, time);
    }

    public bool SpawnNextGesture()
    {
        // With 3 gestures, calls spawn indices 0, 1 and 2 and return true; the fourth call returns
        // false. lastIndex still increments on failed calls. It also returns false once the board
        // is gone.
        if (++lastIndex < gestures.Length && board)
        {
            board.SpawnGesture(gestures[lastIndex], HandleGestureSpawnComplete,null);

            return true;
        }

        return false;
    }
    
    void HandleGestureSpawnComplete(object param)
    {
        if (showTutorial)
        {
            // Two extra slots hold duplicated end points.
            var worldPoints = new Vector3[board.CurrentShape.points.Length + 2]; 

            //Ok, this is kind of funny. I set up the Vector3[] with 2 extra elements and assigned the board.CurrentShape.points to elements 1 through the end.
            for (int i = 0; i < board.CurrentShape.points.Length; i++)
            {
                worldPoints[i + 1] = board.CurrentShape.points[i];
            }

            // Three shape points p0, p1, p2 become the path p0, p0, p1, p2, p2.
            worldPoints[0] = worldPoints[1];

            worldPoints[worldPoints.Length - 1] = board.CurrentShape.points[board.CurrentShape.points.Length - 1];

            //Place those points in world space
            worldPoints = worldPoints.Transform(board.cachedTransform.localToWorldMatrix);

            // The finger tutorial is skipped when no overlay instance exists.
            if (UIFingerOverlay.Instance)
            {
                //have to kill the current Tween. We can only ever tween one thing at a time.
                if (currentFingerTween != null)
                {
                    currentFingerTween.destroy();
                    currentFingerTween = null;
                }

                //Set the fingerOverlay to the starting point of the shape.
                UIFingerOverlay.Instance.cachedTransform.position = worldPoints[0];

                //We haven't show our UIFingerOverlay yet, so show it.
                UIFingerOverlay.Show(UIFingerOverlay.Orientation.BottomRight, UIFingerOverlay.FingerAnimation.Default, false);

                //I get an array of points in world space corresponding to the shapes points, kind of like above.
                //I then create a GoSpline with those points
                GoSpline path = new GoSpline(worldPoints, false);

                //I give that path to the UIFingerOverlay and set the iterations to infinite. The finger overlay follows the shape infinitely.
                currentFingerTween = Go.to(UIFingerOverlay.Instance.cachedTransform, 2, new GoTweenConfig().positionPath(path).setIterations(-1));
            }
        }
        
        // this actually moves the camera left/right
        var followPan = FollowPanCYVATRA.main;

        // ShowCenter is called with no callback.
        if (followPan)
            followPan.ShowCenter(null); 


        //stop the dolphins xMovement
        if (Dolphin.Instance != null)
        {
            var rb = Dolphin.Instance.GetComponent<Rigidbody>();

            // Velocities are cleared and the body made kinematic only if it is still dynamic.
            // After that, the position below is set directly.
            if (!rb.isKinematic)
            {
                rb.velocity = Vector3.zero;
                rb.angularVelocity = Vector3.zero;

                rb.useGravity = false;
                rb.isKinematic = true; 
            }

            Dolphin.Instance.Buoyancy.EnableBuoyancy = false;
            Dolphin.Instance.Buoyancy.Reset();

            // Parks the dolphin 30 units up while the gesture is drawn.
            Dolphin.Instance.cachedTransform.position = Vector3.up * 30;
        }
    }

    void HandleFinishedGesture()
    {
        // Completing a gesture spawns the next one, if any remain, before the overlay is hidden.
        SpawnNextGesture();

        HideFingerOverlay();
    }

    void HandleFinishedInput()
    {
        HideFingerOverlay();
    }
    
    void HandleObjectiveCompleted()
    {
        // Reverses what Activate and the spawn handler did to the bars and the dolphin.
        MovieBars.FadeOut(null);

        var followPan = Camera.main.GetComponent<FollowPan>();

        // Physics return only when the main camera carries a FollowPan, the same condition that
        // ObstacleTrickset.Activate uses.
        if (followPan != null)
        {
              Dolphin.Instance.Buoyancy.EnableBuoyancy = true;
              Dolphin.Instance.Buoyancy.Reset();
             Dolphin.Instance.BendController.Reset();

                Dolphin.Instance.GetComponent<Rigidbody>().useGravity = true; 
                Dolphin.Instance.GetComponent<Rigidbody>().isKinematic = false;
        }
    }

    void HideFingerOverlay()
    {
        // Make sure we kill the Tween if it currently exists
        if (currentFingerTween != null)
        {
            currentFingerTween.destroy();
            currentFingerTween = null;
        }

        UIFingerOverlay.Hide(false);
    }

    public override AudienceBonusData GetAudienceBonus()
    {
        // Reads timing from the board, so the board must exist.
        var elapsedTime = board.ExpiredTime;

        foreach (var item in bonusList)
        {
            if (elapsedTime <= item.Key)
            {
                return item.Value;
            }
        }

        // If ExpiredTime passes every key, the largest key, 10, is used and gives -20.
        var maxKey = 0f;
        foreach (var item in bonusList)
        {
            if (item.Key >= maxKey)
            {
                maxKey = item.Key;
            }
        }

        return bonusList[maxKey];
    } 
}
