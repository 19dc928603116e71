/*
 * When enabled, picks the finish-screen background: the event material for event shows, and the
 * regular material for any other show type. If the current level result has no level, the texture
 * keeps its current material.
 */
namespace CYVATRA.UI.Menu
{
    using CYVATRA.Level;
    using UnityEngine;

    [RequireComponent(typeof(UITexture))]
    [AddComponentMenu("CYVATRA/UI/FinishScreenBackground")]
    public sealed class FinishScreenBackground : MonoBehaviour
    {
        public Material eventBackground;
        public Material regularBackground;

        private UITexture texture;

        private void OnEnable()
        {
            PlayableLevelData level = LevelManager.CurrentLevelResult.Level;
            if(level)
            {
                this.texture = base.GetComponent<UITexture>();
                this.texture.material = level.ShowType != ShowType.EventShow ? this.regularBackground : this.eventBackground;
            }
        }
    }
}
