/*
 * Serializable pair of an AudioClip and its volume scalar, defaulting to 1.
 */
using System;
using UnityEngine;

[Serializable]
public sealed class AudioClipVolume
{
	public AudioClip clip;
	public float volume = 1f;
}
