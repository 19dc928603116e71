/*
 * Serializable settings for one dolphin dance: clip, call delay, score, dance type, camera zoom
 * and slow motion.
 */
using System;
using UnityEngine;


namespace CYVATRA.Game.Dolphin
{
	[Serializable]
	public class DolphinAnimation
	{
		public string name;
		public AnimationClip animation;
		public float callDelay;
		public int score;
		public DanceType type;
		public float cameraZoom = 2;
		public bool enableSlowMotion = true;
	}

}
