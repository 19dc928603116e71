/*
 * Shows a headline and a share button that is either active or dimmed and disabled. When the
 * button is disabled, a set of arrow objects is moved next to transforms supplied by the caller.
 * Show stores the settings and callbacks. The arrows are placed only after ShowInternal reports
 * completion, and after the caller's own completion callback has run. UpdateData sets the button's
 * look and text, Hide always turns the arrows off, and the default action hides the dialog and
 * then runs the cancel callback.
 */
namespace CYVATRA.LevelEditor.UI.Dialogues
{
  using elbeRo.Localization;
  using System.Collections.Generic;
  using CYVATRA.UI.Dialogues;
  using UnityEngine;
  using System;
  
  [AddComponentMenu("CYVATRA/LevelEditor/UI/Dialogues/Share Custom Level Dialogue")]
  public sealed class ShareCustomLevelDialogue : AbstractDialog<ShareCustomLevelDialogue>
  {
    [SerializeField][Header("Dynamic Data")]
    private UILabel headlineLabel = null;
    [SerializeField]
    private float arrowXOffset = -0.5f;
    [SerializeField]
    private UILabel shareButtonLabel = null;
    [SerializeField]
    private GameObject shareButton = null;
    [SerializeField]
    private List<GameObject> arrows = null;

    private string currentHeadlineLocaId = null;
    private string currentShareButtonLocaId = null;
    private bool hideMenu = true;
    private bool showShareButton = true;
    private List<Transform> arrowPositions = null;
    private Action onShareButtonClicked = null;
    private Action onCancel = null;

    public override bool HideCurrentMenu { get { return hideMenu; } set { hideMenu = value; } }

    protected override void OnAwake()
    {
      base.OnAwake();

      if (shareButton) UIEventListener.Get(shareButton).onClick = HandleShareButtonClickEvent;
    }

    public void Show(string headlineLocaId, string shareButtonLoca = null, bool showShare = true, List<Transform> positions = null, Action share = null, bool hideMenu = true, Action onHide = null, Action onCompleted = null,Action onCancel = null)
    {
      this.hideMenu = hideMenu;
      currentHeadlineLocaId = headlineLocaId;
      currentShareButtonLocaId = shareButtonLoca;
      showShareButton = showShare;
      arrowPositions = positions;
      onShareButtonClicked = share;
      this.onCancel = onCancel;

      ShowInternal(onHide, () =>
      {
        if (onCompleted != null) onCompleted();
        if (showShareButton == false)
        {
          // Arrow i goes to positions[i]. Without positions, or if the two counts differ, no
          // arrow is placed or turned on.
          if (arrowPositions != null && arrows.Count == arrowPositions.Count)
          {
            for (int i = 0; i < arrows.Count; i++)
            {
              NGUITools.SetActive(arrows[i], true);
              Vector3 pos = arrowPositions[i].position;
              // Only x is shifted, by arrowXOffset in world units. With the default of -0.5, an
              // arrow sits half a unit to the left of its target.
              pos.x = pos.x + arrowXOffset;
              arrows[i].transform.position = pos;
            }
          }
        }
        else
        {
          // While the share button is shown, every arrow is turned off, so arrows from an earlier
          // showing do not linger.
          for (int i = 0; i < arrows.Count; i++)
          {
            NGUITools.SetActive(arrows[i], false);
          }
        }
      });
    }

    public override void UpdateData()
    {
      if (headlineLabel) headlineLabel.text = !string.IsNullOrEmpty(currentHeadlineLocaId) ? Localizer.Get(currentHeadlineLocaId) : null;
      if (shareButton && shareButtonLabel)
      {
        // A disabled share button is drawn at half alpha and its collider is turned off so clicks
        // no longer reach it. This requires shareButton to carry both a UIWidget and a Collider.
        shareButton.GetComponent<UIWidget>().alpha = !showShareButton ? 0.5f : 1f;
        shareButton.GetComponent<Collider>().enabled = showShareButton;
        shareButtonLabel.text = !string.IsNullOrEmpty(currentShareButtonLocaId) ? Localizer.Get(currentShareButtonLocaId) : null;
      }
    }

    public override bool Hide(Action onComplete = null)
    {
      bool result = base.Hide(onComplete);

      // The arrows are turned off whatever base.Hide returns. The arrows list is read here and in
      // Show without a null check, so it must be assigned.
      for (int i = 0; i < arrows.Count; i++)
      {
        NGUITools.SetActive(arrows[i], false);
      }

      return result;
    }

    protected override void PerformDefaultAction()
    {
      Hide(() =>
      {
        if (onCancel != null) onCancel();
      });
    }

    private void HandleShareButtonClickEvent(GameObject go)
    {
      if(onShareButtonClicked != null) onShareButtonClicked();

      Hide();
    }
  }
}
