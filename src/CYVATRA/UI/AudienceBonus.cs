/*
 * Counts a label up from zero to the audience's satisfaction, shown times 100, playing a sound on
 * each step. The count starts from OnDisable, which resets the count, reads
 * Audience.Instance.Satisfaction and shows 0. After WaitBeforeStart seconds, OnUpdateCountDown
 * reschedules itself every Interval seconds until the target is reached.
 */
using elbeRo.Audio;
using elbeRo.Extensions;
using elbeRo.General;
using elbeRo.Legacy.NGUIExtensions.UI;
using elbeRo.Localization;
using CYVATRA.Show;
using UnityEngine;

namespace CYVATRA.UI
{
    [AddComponentMenu("CYVATRA/UI/AudienceBonus")]
    [RequireComponent(typeof(UILabel))]
    public sealed class AudienceBonus : UIBase
    {
        #region Editor

        [SerializeField]
        float Interval = 0.025f;

        [SerializeField]
        bool IsActive = true;

        [SerializeField]
        float WaitBeforeStart = 2f;
        #endregion                

        int audience;
        int currentAudience;
        UILabel label;        

        protected override void OnDisable()
        {
            base.OnDisable();

            if (IsApplicationShuttingDown)
                return;

            currentAudience = 0;

            IsActive = true; 

            audience = Audience.Instance.Satisfaction;
            label = GetComponent<UILabel>();            

            UpdateLabel();
            elbeRo.General.Coroutine.WaitForSeconds(WaitBeforeStart, OnUpdateCountDown);
        }

        void UpdateLabel()
        {
            // Shows the count scaled by 100, so a satisfaction of 3 ends at "300".
            label.text = (currentAudience * 100).ToString();            
        }

        void OnUpdateCountDown()
        {
            // With a satisfaction of 0 or less this stops at once, leaving "0" and playing no
            // sound.
            if (currentAudience >= audience)
            {                
                IsActive = false;
                return;
            }

            currentAudience++;

            AudioManager.Play("score");
            UpdateLabel();

            // Stopping here, right after the last step, avoids one more wait that would only end
            // the loop.
            if (currentAudience >= audience)
            {
                IsActive = false;
                return;
            }

            elbeRo.General.Coroutine.WaitForSeconds(Interval, OnUpdateCountDown);                
            
        }
    }
}
