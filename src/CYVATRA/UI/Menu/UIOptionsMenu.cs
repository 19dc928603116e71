/*
 * Options menu with music and sound volume sliders, a privacy settings button and a faded back
 * navigation. OnEnable loads the current volumes into the sliders, and the slider change callbacks
 * write them back to AudioManager. Going back clears IAPManager.IsRestoring, fades in, navigates
 * back, and fades out when the navigation completes.
 */
using elbeRo.Audio;
using elbeRo.UI;
using UnityEngine;
using elbeRo.UI.Window;
using elbeRo.EventSystems;
using SpilGames.Unity;
using CYVATRA.Platform.IAP;

namespace CYVATRA.UI.Menu
{
	public sealed class UIOptionsMenu : UIMDSMenu 
	{
#region Editor

		[SerializeField]
		[Header("Buttons")]
		GameObject backButton;

		[SerializeField]
		GameObject privacyButton;

		[Header("Sliders")]
		[SerializeField]
		UISlider musicVolumeSlider;

		[SerializeField]
		UISlider soundVolumeSlider;

#endregion
		
#region Methods

		protected override void Awake()
		{
			base.Awake();
			
			if (backButton)
				UIEventListener.Get(backButton).onClick = HandleBackButtonClickEvent;
			if(privacyButton)
				UIEventListener.Get(privacyButton).onClick = HandlePrivacyButtonclickEvent;
		}

		protected override void OnEnable()
		{
			base.OnEnable();

			if (musicVolumeSlider)
				musicVolumeSlider.value = AudioManager.GetVolume( AudioManager.musicCategoryId );
			if (soundVolumeSlider)
				soundVolumeSlider.value = AudioManager.GetVolume( AudioManager.sfxCategoryId, true );
		}

		void HandleBackButtonClickEvent( GameObject go )
		{
			IAPManager.IsRestoring = false;

			// The menu switch happens only after the fade-in completes, and the fade-out waits for
			// NavigateBack to finish.
			CameraFade.FadeIn(() => {
				MenuManager.Instance.NavigateBack(()=>{
					CameraFade.FadeOut();
				});
			});
		}

		
		void HandlePrivacyButtonclickEvent( GameObject go)
		{
			// This is the Spil class for controling policy settings
			Spil.Instance.ShowPrivacyPolicySettings();
		}

		public void OnMusicVolumeSliderChange()
		{
			// Writes the slider's current value straight to the music category; the value range is
			// whatever the slider provides.
			AudioManager.SetVolume( AudioManager.musicCategoryId, musicVolumeSlider.value );	
		}

		public void OnSoundVolumeSliderChange()
		{
			AudioManager.SetVolume( AudioManager.sfxCategoryId, soundVolumeSlider.value );
		}
		
		protected override void HandleNavigateBack(elbeRo.UI.Window.Menu previousMenu)
		{
			// A back navigation goes through the back button's click, so the fade and restore
			// reset also apply to it.
			backButton.SendMessage("OnClick");
		}

		#endregion
	}
}
