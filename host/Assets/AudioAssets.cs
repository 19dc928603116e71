using System.Collections.Generic;
using System.Reflection;
using CYVATRA.Game.Costumes;
using CYVATRA.Game.Dolphin;
using elbeRo.Audio;
using Host.Scenes;
using UnityEngine;

namespace Host.Assets
{
    /// <summary>
    /// The AudioManager (in the first scene and kept from then on) with an audio object for each
    /// sound the game plays by name: the show's, the menus' and each costume's own (DolphinCostume's
    /// clips, named after the costume). All are effects, in the sfx category; the game asks for no
    /// music by name. There is no sound art: each object plays a blank clip (a second of silence,
    /// the costumes' own clips are empty).
    /// </summary>
    public static class AudioAssets
    {
        /// <summary>The names the game's scripts pass to AudioManager.Play.</summary>
        private static readonly string[] Sounds =
        {
            "score", "splash", "enterwater", "success", "fail", "hit_fail", "pushtrainer", "touchball", "levelUnlock", "Gaming-Add Point"
        };

        public static void Build()
        {
            var sfx = new List<AudioObject>();
            foreach (string name in Sounds)
                sfx.Add(Sound(AudioClip.Create(name, 44100, 1, 44100, false)));
            foreach (CostumeItem costume in CostumeDatabase.GetAllItems())
            {
                foreach (FieldInfo field in typeof(DolphinCostume).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
                {
                    if (field.GetValue(costume.CostumePrefab) is AudioClip clip && clip)
                        sfx.Add(Sound(clip));
                }
            }
            SceneSetup.Create<AudioManager>("AudioManager").Set("categories", new List<AudioObjectCategory>
            {
                new AudioObjectCategory(AudioManager.sfxCategoryId).Set("audioObjects", sfx.ToArray()),
            });
        }

        /// <summary>An audio object named after its clip (its category type left at Sfx).</summary>
        private static AudioObject Sound(AudioClip clip)
        {
            var sound = ScriptableObject.CreateInstance<AudioObject>().Set("audioClips", new[] { new AudioObjectClip { clip = clip } });
            sound.name = clip.name;
            return sound;
        }
    }
}
