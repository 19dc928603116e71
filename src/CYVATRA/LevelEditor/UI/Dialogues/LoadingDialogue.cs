/*
 * Shows a headline and a bar that fills frame by frame until it is full, then reports success or
 * failure and hides. Show sets the state to Running, and the public BackgroundLoadingState setter
 * lets other code move it to Success or Failure. Once the hide completes, Reset puts the time, the
 * state and the bar back to zero, so the next Show starts empty.
 */
using elbeRo;
using elbeRo.Localization;

namespace CYVATRA.LevelEditor.UI.Dialogues
{
  using CYVATRA.UI.Dialogues;
  using UnityEngine;
  using System;
  
  [AddComponentMenu("CYVATRA/LevelEditor/UI/Dialogues/Loading Dialogue")]
  public sealed class LoadingDialogue : AbstractDialog<LoadingDialogue>
  {
    public enum LoadingState
    {
      None = 0,
      Running,
      Success,
      Failure
    }

    [SerializeField][Header("Dynamic Data")]
    private UILabel headlineLabel = null;
    [SerializeField]
    private UISprite loadingBar = null;

    private string currentHeadlineLocaId = null;
    private bool hideMenu = true;
    private float currentLoadingTime = 0f;
    private Action<bool> onLoadingFinished = null;

    private LoadingState backgroundLoadingState = LoadingState.None;

    public override bool HideCurrentMenu { get { return hideMenu; } set { hideMenu = value; } }

    public LoadingState BackgroundLoadingState
    {
      get { return backgroundLoadingState; }
      set
      {
        Debug.Log("[Loading state changed from: " + backgroundLoadingState + " to: " + value);
        backgroundLoadingState = value;
      }
    }

    protected override void Update()
    {
      base.Update();

      if (BackgroundLoadingState == LoadingState.None) return;

      // While Running, the bar fills over Settings.MaximumLoadingTime seconds. Once a result is
      // set, raw deltaTime finishes the rest within a second. Example: with a maximum of 10 s and
      // Success set after 4 s, the bar is at 0.4, and the remaining 0.6 takes 0.6 s.
      currentLoadingTime += (BackgroundLoadingState == LoadingState.Running) ?
        (Time.deltaTime / Settings.MaximumLoadingTime) : (Time.deltaTime);

      float newLoadingFill = Mathf.Clamp01(currentLoadingTime);

      loadingBar.fillAmount = newLoadingFill;

      // If the bar fills while the state is still Running, the callback receives false. The
      // IsHiding check stops the callback from firing again on every frame of the hide, while the
      // fill stays at 1.
      if (newLoadingFill == 1f && !IsHiding)
      {
        if(onLoadingFinished != null) onLoadingFinished(BackgroundLoadingState == LoadingState.Success);

        Hide(() =>
        {
          Reset();
        });
      }      
    } 

    public void Show(string headlineLocaId, Action<bool> onLoadingFinished = null, bool hideMenu = true, Action onHide = null, Action onCompleted = null)
    {
      this.hideMenu = hideMenu;
      currentHeadlineLocaId = headlineLocaId;
      this.onLoadingFinished = onLoadingFinished;
      BackgroundLoadingState = LoadingState.Running;

      ShowInternal(onHide, onCompleted);
    }

    public override void UpdateData()
    {
      if (headlineLabel) headlineLabel.text = !string.IsNullOrEmpty(currentHeadlineLocaId) ? Localizer.Get(currentHeadlineLocaId) : null;
    }

    private void Reset()
    {
      currentLoadingTime = 0f;
      BackgroundLoadingState = LoadingState.None;
      loadingBar.fillAmount = 0f;
    }
  }
}
