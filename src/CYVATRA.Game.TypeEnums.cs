/*
 * Serializable pairing of a gesture type with a dolphin dance type.
 */
using UnityEngine;

[System.Serializable]
public class Gesture
{
    public GestureType type;
    public CYVATRA.Game.Dolphin.DanceType dance;

}
