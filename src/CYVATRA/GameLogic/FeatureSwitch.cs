/*
 * Serializable per-platform switch: one on/off flag for iOS and one for Android.
 */
using System;
using UnityEngine;

namespace CYVATRA.GameLogic
{
	[Serializable]
	public struct FeatureSwitch
	{
		public bool iOS;
		public bool android;
	}
}
