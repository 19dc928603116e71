using Host.Scenes.MainMenu;
using UnityEngine;

namespace Host.Scenes
{
    /// <summary>
    /// What the "MainMenu" scene holds: the UI root with the menus and dialogs, one part each.
    /// </summary>
    public static class MainMenuScene
    {
        public static void Build()
        {
            Transform ui = UIRootPart.Build();
            MainMenuPart.Build(ui);
            WorldSelectionPart.Build(ui);
            OptionsPart.Build(ui);
            DialogsPart.Build(ui);
            DailyRewardsPart.Build(ui);
            ShopPart.Build(ui);
            CoinStorePart.Build(ui);
            RewardedVideoPart.Build(ui);
            PrizeWheelPart.Build(ui);
            OffersPart.Build(ui);
            AchievementsPart.Build(ui);
            SeasonPart.Build(ui);
            QuestDialogPart.Build(ui);
            LevelEditor.ListingMenus.Build(ui);
        }
    }
}
