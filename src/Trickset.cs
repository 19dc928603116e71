/*
 * Base behaviour for one trick section of a level. It holds dolphin placement settings, a time
 * bonus and safe-zone colliders, and supplies default steps that subclasses override. By default,
 * Instantiate and PerformPostAction call their callbacks at once, Activate activates child
 * AddTargetIndicators, and DestroyTricks sets a one-time flag. EnableSafeZoneTriggers turns on the
 * safe-zone colliders and attaches a TriggerDelegate to each one. While a collider tagged "Player"
 * stays inside one of them, OnDolphinReachedSafeZone is raised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using elbeRo.Extensions;
using elbeRo.General;
using CYVATRA.UI;
using CYVATRA.Show.Tricks;
using UnityEngine;
using elbeRo.Physics;

[AddComponentMenu("CYVATRA/Level/Trickset")]
public abstract class Trickset : CachedMonoBehaviour
{
    [Tooltip("Activate to place the dolphin before the trickset spawns")]
    [SerializeField]
    private bool shouldPlaceDolphin;
    [Tooltip("The position where the doplhin should be placed before trickset spawns")]
    [SerializeField]
    private Vector3 placeDolphinPosition = new Vector3(-15, 40, 0);

    //safety data, make sure we don't spawn after the level has been registered as complete (meaning spawn the same trick again)
    // This should remain public so it can be set during trick placement
    [HideInInspector]
    public float lastTimePlayed = float.MinValue;

    /// <summary>
    /// Not serialized, so the flag is never saved with the scene or prefab.
    /// </summary>
    [NonSerialized]
    bool isDestroyed;

    [SerializeField]
    private Collider[] safeZoneTriggers;

    [SerializeField]
    private float timeBonus;

    public bool ShouldPlaceDolphin
    {
        get
        {
            return this.shouldPlaceDolphin;
        }
    }

    public Vector3 PlaceDolphinPosition
    {
        get
        {
            return this.placeDolphinPosition;
        }
        set
        {
            this.placeDolphinPosition = value;
        }
    }
  
    public float TimeBonus
    {
        get
        {
            return this.timeBonus;
        }
        set
        {
            this.timeBonus = value;
        }
    }

    // Event for when the dolphin reaches the safe zone
    public event Action OnDolphinReachedSafeZone;

    /// <summary>
    /// Static, so subclasses declare their own GetSavePath, which hides this one rather than
    /// overriding it.
    /// </summary>
    public static string GetSavePath
    {
        get
        {
            return Application.dataPath;
        }
    }

    public virtual List<Objective> Objectives
    {
        get
        {
            // Collects objectives from inactive children as well.
            return this.GetComponentsInChildren<Objective>(true).ToList();
        }
    }

    public virtual bool IsDolphinInputAllowed
    {
        get
        {
            return true;
        }
    }

    public abstract AudienceBonusData GetAudienceBonus();

    public virtual bool ShouldSpawnBonusFish
    {
        get
        {
            return true;
        }
    }

    public virtual bool IsDestroyed
    {
        get
        {
            return this.isDestroyed;
        }
        protected set
        {
            this.isDestroyed = value;
        }
    }
    
    public virtual void Instantiate(bool tween, System.Action onComplete = null)
    {
        if (onComplete != null) onComplete();
    }

    public virtual void Activate()
    {
        // Activate sub-AddTargetIndicators
        var triggers = this.GetComponentsInChildren<AddTargetIndicator>();
        // Without includeInactive, only AddTargetIndicators on active objects are activated.
        for (int i = triggers.Length, j = 0; j < i; j++)
        {
            triggers[j].Activate();
        }
    }

    public virtual void DestroyTricks(bool tween, float time)
    {
        // Only the first call has any effect; later calls return at once.
        if (this.IsDestroyed) return;
        else this.IsDestroyed = true;
    }

    /// <summary>
    /// The default calls onComplete synchronously with param and returns false.
    /// </summary>
    public virtual bool PerformPostAction(Action<object> onComplete = null, object param = null)
    {
        if (onComplete != null) onComplete(param);
        return false;
    }

    // Enable the safety zone triggers
    public void EnableSafeZoneTriggers()
    {
        for (int i = 0; i < this.safeZoneTriggers.Length; i++)
        {
            this.safeZoneTriggers[i].enabled = true;
            // Add our trigger stay events
            this.safeZoneTriggers[i].gameObject.AddComponent<TriggerDelegate>().TriggerStay += OnSafeZoneTriggerStay;
        }
    }

    // Disable the safety zone triggers
    public void DisableSafeZoneTriggers()
    {
        for (int i = 0; i < this.safeZoneTriggers.Length; i++)
        {
            this.safeZoneTriggers[i].enabled = false;
        }
    }

    /// <summary>
    /// The default returns a new empty list and discards assigned values; ObstacleTrickset keeps a
    /// real list.
    /// </summary>
    public virtual List<TricksetElement> TrickPrefabs
    {
        get
        {
            return new List<TricksetElement>();
        }
        set
        { }
    }

    private void OnSafeZoneTriggerStay(Collider trigger, Collider other)
    {
        // Raised on every trigger-stay callback while a "Player"-tagged collider is inside, not
        // once per entry.
        if (this.OnDolphinReachedSafeZone != null && other.CompareTag("Player"))
        {
            this.OnDolphinReachedSafeZone();
        }
    }
}
