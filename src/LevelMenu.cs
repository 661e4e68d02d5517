/*
 * Builds the level-select menu. Each level entry's Selected event is wired to a handler that
 * passes a newly constructed level, sharing the stored settings, to LoadingScreen.Load along with
 * the selecting player's index. Exit is wired to OnCancel.
 */
namespace pigs
{
    class LevelMenu : MenuScreen
    {

        GameSettings settings;


        public LevelMenu(ScreenManager screen, GameSettings set) : base("Levels")
        {
            settings = set;

            MenuEntry demoLevelMenuEntry = new MenuEntry("Demo");
            MenuEntry cityMenuEntry = new MenuEntry("Ontario");
            MenuEntry mtnMenuEntry = new MenuEntry("British Columbia");
            MenuEntry prarieMenuEntry = new MenuEntry("Saskatchewan");
            MenuEntry exitEntry = new MenuEntry("Exit");

            demoLevelMenuEntry.Selected += DemoLevelSelected;
            cityMenuEntry.Selected += CityLevelSelected;
            mtnMenuEntry.Selected += MountainLevelSelected;
            prarieMenuEntry.Selected += PrarieLevelSelected;
            
            exitEntry.Selected += OnCancel;

            // Entries are added in a different order from their creation. Saskatchewan comes
            // before British Columbia, so the listed order is Demo, Ontario, Saskatchewan, British
            // Columbia, Exit.
            MenuEntries.Add(demoLevelMenuEntry);
            MenuEntries.Add(cityMenuEntry);
            MenuEntries.Add(prarieMenuEntry);
            MenuEntries.Add(mtnMenuEntry);
            MenuEntries.Add(exitEntry);

        }


        /// <summary>
        /// Every selection builds a new level instance, so choosing the same entry again starts
        /// from a fresh object.
        /// </summary>
        void DemoLevelSelected(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex,
                               new DemoLevel(settings));
        }

        void CityLevelSelected(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex,
                               new City(settings));
        }

        void PrarieLevelSelected(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex,
                               new Prarie(settings));
        }

        void MountainLevelSelected(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex,
                               new Mountain(settings));
        }
    }
}
