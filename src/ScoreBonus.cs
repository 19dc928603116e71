/*
 * Pooled description of a score award. ScoreData reads its flags and returns it to the pool, where
 * OnReturnedToPool sets ShowComboAchievement back to true and every other property to null, zero
 * or false.
 */
using System;
using System.ComponentModel;
using elbeRo.Pooling;
using elbeRo.Utilities;
using UnityEngine;

public class ScoreBonus : IPoolObject
{
    [DefaultValue("")]
    public String Description { get; set; }
    [DefaultValue(0)]
    public int Points { get; set; }
    [DefaultValue(false)]
    public bool ShowMessage { get; set; }
    [DefaultValue(false)]
    public bool UseMultiplier { get; set; }
    [DefaultValue(null)]
    public GameObject Target { get; set; }
    [DefaultValue(true)]
    public bool ShowComboAchievement { get; set; } = true;

    public virtual void OnReturnedToPool()
    {
        Description = null;
        Points = 0;
        ShowMessage = false;
        UseMultiplier = false;
        ShowComboAchievement = true;
        Target = null;
    }
}
