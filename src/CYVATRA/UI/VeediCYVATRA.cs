/*
 * Level-bound subclass of Veedi. Setting LevelId deactivates this game object when
 * Veedi.isLevelAvailable rejects the value, and stores the value either way.
 */
using UnityEngine;

using elbeRo.Input;
using elbeRo.Legacy.NGUIExtensions.UI;

namespace CYVATRA.UI
{
    public sealed class VeediCYVATRA : Veedi
    {
        [SerializeField]
        private Color blinkColor = Color.green;

        [SerializeField]
        private bool showLatestLevel = false;

        /// <summary>
        /// Stays at −1 until LevelId is assigned.
        /// </summary>
        private int levelId = -1;

        private GoTween activeTween;

        public int LevelId
        {
            get {return levelId;}
            set
            {
                // An unavailable level only hides the object; the id below is still stored.
                if (!Veedi.isLevelAvailable(value))
                {
                    gameObject.SetActive(false);
                }

                levelId = value;
            }
        }

        public void Awake() { }
        public void OnEnable() { }
        public void OnDisable() { }

        public void CallVeedi(GameObject go) { }

        public void CheckLevelAvailability(int level = -1, bool forceNewId = false) {}

        public void Blink()
        {
        }

        public void ClearBlink()
        {
        }

        private void FadeToColor(Color color, bool proceed = true)
        {
        }
    }
}
