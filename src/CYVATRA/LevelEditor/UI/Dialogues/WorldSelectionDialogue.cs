/*
 * Lets the user pick a world and a day or night show type for the arena, keeping the choice in
 * sync with Arena.Instance. UpdateData reads the arena's current type and world, highlights the
 * matching time sprite and calls SelectWorld. Every later change goes back to the arena through
 * SetActiveArena. The next and previous buttons cycle through Settings.Worlds with wrap-around,
 * and an unlock-purchase event re-applies the current world.
 */
using CYVATRA.Events;
using CYVATRA.UI.Dialogues;
using elbeRo;
using elbeRo.Legacy.NGUIExtensions.Extension;
using elbeRo.AssetVerifier.Attributes;
using UnityEngine;
using CYVATRA.Level;
using elbeRo.Localization;
using elbeRo.EventSystems;
using CYVATRA.LevelEditor.Tricks;
using System;

namespace CYVATRA.LevelEditor.UI.Dialogues
{
  [AddComponentMenu("CYVATRA/LevelEditor/UI/Dialogues/World Selection Dialogue")]
  public sealed class WorldSelectionDialogue : AbstractDialog<WorldSelectionDialogue>
  {
    [SerializeField]
    [VerifyNotNull]
    private GameObject dayTimeButton = null;
    [SerializeField]
    [VerifyNotNull]
    private GameObject nightTimeButton = null;
    [SerializeField]
    [VerifyNotNull]
    private UISprite dayTimeSprite = null;
    [SerializeField]
    [VerifyNotNull]
    private UISprite nightTimeSprite = null;
    [SerializeField]
    [VerifyNotNull]
    private GameObject nextWorldButton = null;
    [SerializeField]
    [VerifyNotNull]
    private GameObject previousWorldButton = null;
    [SerializeField]
    [VerifyNotNull]
    private UISprite currentWorldSprite = null;
    [SerializeField]
    [VerifyNotNull]
    private UILabel currentWorldLabel = null;
    [SerializeField]
    [VerifyNotNull]
    private Color highlightColor = new Color();
    [SerializeField]
    [VerifyNotNull]
    private Color defaultColor = new Color();

    /// <summary>
    /// Always false, and the setter discards values, so opening this dialog never hides the current
    /// menu.
    /// </summary>
    public override bool HideCurrentMenu { get { return false; } set { } }
    private ShowType levelType = ShowType.RegularShow;
    private int selectedWorld = 1;
    private int currentIndex = 1;

    protected override void OnAwake()
    {
      base.OnAwake();

      // Buttons are bound without null checks; these fields are marked VerifyNotNull.
      UIEventListener.Get(dayTimeButton).onClick = HandleDayTimeButtonClickedEvent;
      UIEventListener.Get(nightTimeButton).onClick = HandleNightTimeButtonClickedEvent;
      UIEventListener.Get(nextWorldButton).onClick = HandleNextWorldButtonClickedEvent;
      UIEventListener.Get(previousWorldButton).onClick = HandlePreviousWorldButtonClickedEvent;
      EventSystem.Instance.AddListener<UnlockEditorItemsBoughtEvent>(HandleUnlockEditorItemsBoughtEvent);
    }

    public override void UpdateData()
    {
      if(Arena.Instance)
      {
        levelType = Arena.Instance.SelectedLevelType;
        // Night maps to EventShow and day to RegularShow. The matching sprite takes highlightColor
        // and the other takes defaultColor.
        nightTimeSprite.color = (levelType == ShowType.EventShow) ? highlightColor : defaultColor;
        dayTimeSprite.color = (levelType == ShowType.RegularShow) ? highlightColor : defaultColor;
        SelectWorld(Arena.Instance.SelectedWorld);
      }  
    }

    public void Show(Action onHide)
    {
      ShowInternal(onHide);
    }

    private void SelectShowType(ShowType levelType)
    {
      this.levelType = levelType;
      nightTimeSprite.color = (levelType == ShowType.EventShow) ? highlightColor : defaultColor;
      dayTimeSprite.color = (levelType == ShowType.RegularShow) ? highlightColor : defaultColor;

      // Changing the type keeps the selected world and re-applies both to the arena.
      if (Arena.Instance)
        Arena.Instance.SetActiveArena(selectedWorld, levelType);
    }

    /// <summary>
    /// Worlds are numbered from 1: world n uses Settings.Worlds[n - 1] and the localization key
    /// ending in World plus n, so n must lie between 1 and Worlds.Count. For example, world 2 reads
    /// element 1 and the key WorldSelection.Title.World2.
    /// </summary>
    private void SelectWorld(int world)
    {
      currentIndex = world;
      currentWorldSprite.ApplySerializedSprite(Settings.Worlds[currentIndex - 1].worldIcon);
      currentWorldLabel.text = Localizer.Get("WorldSelection.Title.World"+currentIndex);
      selectedWorld = world;

      if (Arena.Instance)
        Arena.Instance.SetActiveArena(selectedWorld, levelType);
    }

    protected override void PerformDefaultAction()
    {

    }
    protected override void HandleCloseButtonClickedEvent(GameObject go)
    {
      Hide();
    }

    private void HandleNextWorldButtonClickedEvent(GameObject go)
    {
      var index = currentIndex + 1;
      // Past the last world it wraps to 1. With 3 worlds, next from 3 gives 4, which becomes 1.
      index = (index <= Settings.Worlds.Count) ? index : 1;
      SelectWorld(index);
    }

    private void HandlePreviousWorldButtonClickedEvent(GameObject go)
    {
      var index = currentIndex - 1;
      // Below 1 it wraps to the last world. With 3 worlds, previous from 1 gives 0, which becomes
      // 3.
      index = (index > 0) ? index : Settings.Worlds.Count;
      SelectWorld(index);
    }

    private void HandleNightTimeButtonClickedEvent(GameObject go)
    {
      SelectShowType(ShowType.EventShow);
    }

    private void HandleDayTimeButtonClickedEvent(GameObject go)
    {
      SelectShowType(ShowType.RegularShow);
    }

    /// <summary>
    /// Re-selecting the same world refreshes its icon and title and re-applies it to the arena.
    /// </summary>
    private void HandleUnlockEditorItemsBoughtEvent(UnlockEditorItemsBoughtEvent e)
    {
      SelectWorld(currentIndex);
    }
  }
}
