/*
 * Shows a confirmation dialog with a localized headline, description and OK label, and optionally
 * a saved level's name, creation time and the icon of its most used trick. Show copies the
 * localization ids, the level and the callbacks into fields and then calls ShowInternal.
 * UpdateData later turns that stored state into label text and a sprite. Clicking OK runs the
 * stored callback while the dialog is still open, then hides it.
 */
using System;
using elbeRo.Localization;
using elbeRo.Legacy.NGUIExtensions.Extension;
using UnityEngine;
using CYVATRA.Level;
using CYVATRA.UI.Dialogues;
using CYVATRA.LevelEditor.Tricks;

namespace CYVATRA.LevelEditor.UI.Dialogues
{
  [AddComponentMenu("CYVATRA/LevelEditor/UI/Dialogues/Level Saved Dialogue")]
  public sealed class LevelSavedDialogue : AbstractDialog<LevelSavedDialogue>
  {
    [SerializeField][Header("Dynamic Data")]
    private UILabel headlineLabel = null;
    [SerializeField]
    private UILabel descriptionLabel = null;
    [SerializeField]
    private UILabel okButtonLabel = null;
    [SerializeField]
    private GameObject okButton = null;
    [SerializeField]
    private UILabel levelNameLabel = null;
    [SerializeField]
    private UILabel levelDateLabel = null;
    [SerializeField]
    private UISprite levelSprite = null;

    private string currentHeadlineLocaId = null;
    private string currentDescriptionLocaId = null;
    private string currentOKButtonLocaId = null;
    private bool hideMenu = true;
    private SaveData levelData = null;
    private Action onOKButtonClicked = null;

    public override bool HideCurrentMenu { get { return hideMenu; } set { hideMenu = value; } }

    protected override void OnAwake()
    {
      base.OnAwake();

      // The click handler is bound once at wake-up. Each Show only replaces onOKButtonClicked, so
      // the same handler serves every showing.
      if (okButton) UIEventListener.Get(okButton).onClick = HandleOKButtonClickEvent;
    }

    public void Show(string headlineLocaId, string descriptionLocaId, string okButtonLoca = null, SaveData level = null, Action onOKButton = null, bool hideMenu = true, Action onHide = null, Action onCompleted = null)
    {
      this.hideMenu = hideMenu;
      currentHeadlineLocaId = headlineLocaId;
      currentDescriptionLocaId = descriptionLocaId;
      currentOKButtonLocaId = okButtonLoca;
      levelData = level;
      onOKButtonClicked = onOKButton;

      ShowInternal(onHide, onCompleted);
    }

    public override void UpdateData()
    {
      // A null or empty id blanks the label instead of looking up a key, so text from an earlier
      // showing does not remain.
      if (headlineLabel) headlineLabel.text = !string.IsNullOrEmpty(currentHeadlineLocaId) ? Localizer.Get(currentHeadlineLocaId) : null;
      if (descriptionLabel) descriptionLabel.text = !string.IsNullOrEmpty(currentDescriptionLocaId) ? Localizer.Get(currentDescriptionLocaId) : null;
      if (okButton && okButtonLabel) okButtonLabel.text = !string.IsNullOrEmpty(currentOKButtonLocaId) ? Localizer.Get(currentOKButtonLocaId) : null;

      // With no level, the name, date and sprite widgets are not touched and keep whatever they
      // last showed.
      if (levelData != null)
      {
        // The name label always uses a fixed localization key and does not read anything from
        // levelData.
        if(levelNameLabel != null)
          levelNameLabel.text = Localizer.Get("Unshared 1");

        if(levelDateLabel != null)
        {
          // Created is read as a DateTime.ToBinary value and shown as year-month-day followed by
          // hours and minutes.
          System.DateTime convertedDate = DateTime.FromBinary(levelData.Created);
          var stringDate = convertedDate.ToString("yyyy-MM-dd hh:mm");
          levelDateLabel.text = stringDate;
        }
        
        if (levelSprite != null)
        {
          TrickData mostUsedTrick = Settings.GetTrickItemByID(levelData.MostUsedTrickId);
          levelSprite.ApplySerializedSprite(mostUsedTrick.Image);
        }
      }        
    }

    private void HandleOKButtonClickEvent(GameObject go)
    {
      if (onOKButtonClicked != null) onOKButtonClicked();

      Hide();
    }
  }
}
