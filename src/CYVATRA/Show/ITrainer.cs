/*
 * Trainer show types: ITrainer plays a named TrainerAnimation, Side picks left or right, and
 * SpawnPosition pairs a side with a transform so Unity can serialize it. Several animations come
 * in Left and Right forms, such as IdleLeft and IdleRight, and the surf animations come as Start,
 * plain and Exit variants.
 */
using System;
using UnityEngine;
using CYVATRA.Level;
using CYVATRA.Show.Tricks;
using CYVATRA.Game.Costumes;

namespace CYVATRA.Show
{
	/// <summary>
	/// Something in the show that plays the trainer animations.
	/// </summary>
	public interface ITrainer
	{
		void PlayAnimation(TrainerAnimation animation);
	}

	public enum TrainerAnimation
	{
		Intro,
		Idle,
		Idle2,
		Idle3,
		Kiss,
		Wave,
		Success,
		Fail,
		Happy,
		Sad,
		FlyLeft,
		FlyRight,
		CatchFemale,
		CatchBall,
		PitchBall,
		Grab,
		Volleyball,
		IdleLeft,
		IdleRight,
		SurfLeftStart,
		SurfLeft,
		SurfLeftExit,
		SurfRightStart,
		SurfRight,
		SurfRightExit,
		Swim,
		Hanging,
		MainMenu,
		Crouch
	}

	public enum Side
	{
		Left,
		Right
	}

	[Serializable]
	public struct SpawnPosition
	{
		public Side side;
		public Transform transform;
	}
}
