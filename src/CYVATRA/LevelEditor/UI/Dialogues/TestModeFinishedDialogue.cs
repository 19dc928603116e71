/*
 * Shows the end of a test run with three buttons: play again, edit and share. Each button runs the
 * callback passed to Show and then hides the dialog. Show only stores the callbacks and the menu
 * flag before calling ShowInternal. The handlers are bound once in OnAwake, so a later Show swaps
 * the actions without rebinding.
 */
using CYVATRA.UI.Dialogues;
namespace CYVATRA.LevelEditor.UI.Dialogues
{
  using UnityEngine;
  using System;

  [AddComponentMenu("CYVATRA/LevelEditor/UI/Dialogues/Test Mode Finished Dialogue")]
  public sealed class TestModeFinishedDialogue : AbstractDialog<TestModeFinishedDialogue>
  {
    [SerializeField]
    private GameObject playAgainButton = null;
    [SerializeField]
    private GameObject editButton = null;
    [SerializeField]
    private GameObject shareButton = null;

    private bool hideMenu = true;
    private Action onPlayAgainButtonClicked = null;
    private Action onEditButtonClicked = null;
    private Action onShareButtonClicked = null;

    public override bool HideCurrentMenu { get { return hideMenu; } set { hideMenu = value; } }

    protected override void OnAwake()
    {
      base.OnAwake();

      if (playAgainButton) UIEventListener.Get(playAgainButton).onClick = HandlePlayAgainButtonClickEvent;
      if (editButton) UIEventListener.Get(editButton).onClick = HandleEditButtonClickEvent;
      if (shareButton) UIEventListener.Get(shareButton).onClick = HandleShareButtonClickEvent;
    }

    public void Show(Action onPlayAgainButton = null, Action onEditButton = null, Action onShareButton = null, bool hideMenu = true, Action onHide = null, Action onCompleted = null)
    {
      this.hideMenu = hideMenu;
      this.onPlayAgainButtonClicked = onPlayAgainButton;
      this.onEditButtonClicked = onEditButton;
      this.onShareButtonClicked = onShareButton;

      ShowInternal(onHide, onCompleted);
    }

    /// <summary>
    /// No label depends on stored state, so there is nothing to refresh.
    /// </summary>
    public override void UpdateData()
    {

    }

    /// <summary>
    /// Overridden with an empty body and no base call, so the base default action does not run for
    /// this dialog.
    /// </summary>
    protected override void PerformDefaultAction()
    {

    }

    private void HandlePlayAgainButtonClickEvent(GameObject go)
    {
      // The callback runs while the dialog is still open, and Hide follows it.
      if (onPlayAgainButtonClicked != null) onPlayAgainButtonClicked();

      Hide();
    }

    private void HandleEditButtonClickEvent(GameObject go)
    {
      if (onEditButtonClicked != null) onEditButtonClicked();
      Hide();
    }

    private void HandleShareButtonClickEvent(GameObject go)
    {
      if (onShareButtonClicked != null) onShareButtonClicked();
      Hide();
    }

  }
}
