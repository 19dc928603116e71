namespace CYVATRA.UI.Menu
{
	using elbeRo.Audio;
	using elbeRo.UI.Window;
	using System;

	public sealed class UILoadingScreenMenu : UIMDSMenu
	{
		/// <summary>
		/// The back key does nothing while the loading screen is current.
		/// </summary>
		protected override void HandleNavigateBack(Menu previousMenu)
		{
			return;
		}

		public override void Activate(Action onComplete)
		{
			// Stops the music first. Otherwise, in the '3, 2, 1 Show' scene the music sounds very loud and then fades away to its proper volume.
			AudioManager.StopCategory(AudioManager.musicCategoryId, true);

			base.Activate(onComplete);
		}
	}
}
