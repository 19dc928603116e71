/*
 * Serializable arena set-up: the prefab, whether it hosts a regular or event show, its music and
 * its background sprite.
 */
using System;
using UnityEngine;
using elbeRo.Audio;
using elbeRo.Legacy.NGUIExtensions.Base;
using CYVATRA.Level;

namespace CYVATRA.World
{
	[Serializable]
	public struct ArenaSettings
	{
		public GameObject arenaPrefab;
        public ShowType type;
		public AudioObject music;
        public SerializedSprite backgroundSprite;
	}
}
