/*
 * Builds the main menu of eight entries and routes each selection to a new screen for the
 * controller that made it. Exit and cancel both quit the game. The shared GameSettings object goes
 * to the screens that need it. On first load the menu starts the looping background music and
 * loads the achievement images into the shared achievements. The startingUp flag makes that happen
 * only once, even when the menu is built again.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace pigs
{
    class Menu : MenuScreen
    {
        ContentManager content;
        GameSettings settings;
        public Menu(GameSettings set)
            : base("When Pigs Fly")
        {
            settings = set;
            var playGameMenuEntry = new MenuEntry("Story Mode");
            var survivalGameMenuEntry = new MenuEntry("Survival Mode");
            var controlsMenuEntry = new MenuEntry("Controls");
            var optionsMenuEntry = new MenuEntry("Options");
            var scoresMenuEntry = new MenuEntry("High Scores");
            var achievMenuEntry = new MenuEntry("Achievements");
            var beastsMenuEntry = new MenuEntry("Beastiary");
            var exitMenuEntry = new MenuEntry("Exit");
            // Each Selected handler receives PlayerIndexEventArgs and passes e.PlayerIndex on, so
            // the screen it opens belongs to the controller that chose it.
            playGameMenuEntry.Selected += PlayGameMenuEntrySelected;
            survivalGameMenuEntry.Selected += SurvivalGameMenuEntrySelected;
            controlsMenuEntry.Selected += ControlsMenuEntrySelected;
            optionsMenuEntry.Selected += OptionsMenuEntrySelected;
            scoresMenuEntry.Selected += ScoresMenuEntrySelected;
            achievMenuEntry.Selected += achievMenuEntrySelected;
            beastsMenuEntry.Selected += beastsMenuEntrySelected;
            // Wiring Exit to OnCancel means choosing Exit and pressing cancel take the same path
            // and close the game.
            exitMenuEntry.Selected += OnCancel;
            MenuEntries.Add(playGameMenuEntry);
            MenuEntries.Add(survivalGameMenuEntry);
            MenuEntries.Add(controlsMenuEntry);
            MenuEntries.Add(optionsMenuEntry);
            MenuEntries.Add(scoresMenuEntry);
            MenuEntries.Add(achievMenuEntry);
            MenuEntries.Add(beastsMenuEntry);
            MenuEntries.Add(exitMenuEntry);

            // Vibration is set to zero on all four pads whenever a menu is built, so rumble left
            // over from gameplay stops on return to the menu.
            GamePad.SetVibration(PlayerIndex.One, 0.0f, 0.0f);
            GamePad.SetVibration(PlayerIndex.Two, 0.0f, 0.0f);
            GamePad.SetVibration(PlayerIndex.Three, 0.0f, 0.0f);
            GamePad.SetVibration(PlayerIndex.Four, 0.0f, 0.0f);
        }

        public override void LoadContent()
        {
            base.LoadContent();
            
            // startingUp is cleared at the end of this block, so later menus skip loading music
            // and images. In those cases this screen's content field stays null.
            if (settings.startingUp)
            {
                if (content == null)
                    content = new ContentManager(ScreenManager.Game.Services, "Content");
                SoundEffect back = content.Load<SoundEffect>("sounds/background");
                // The looping instance is stored in settings so other screens can start or stop
                // the same music.
                settings.musicInstance = back.CreateInstance();
                settings.musicInstance.IsLooped = true;

                // The instance is always created, but it plays only when music is enabled.
                if (settings.playMusic)
                {
                    settings.musicInstance.Play();
                }
                // These images go into the shared achievements object, which AchievScreen receives
                // from the achievements entry.
                settings.achievements.bcAim.image = content.Load<Texture2D>("achievements/mountainsaccuracy");
                settings.achievements.skAim.image = content.Load<Texture2D>("achievements/prairieaccuracy");
                settings.achievements.cityAim.image = content.Load<Texture2D>("achievements/cityaccuracy");
                settings.achievements.bcNoEscape.image = content.Load<Texture2D>("achievements/mountainsnoescapes");
                settings.achievements.skNoEscape.image = content.Load<Texture2D>("achievements/prairienoescapes");
                settings.achievements.cityNoEscape.image = content.Load<Texture2D>("achievements/citynoescapes");
                settings.achievements.bcNoHits.image = content.Load<Texture2D>("achievements/mountainnohits");
                settings.achievements.skNoHits.image = content.Load<Texture2D>("achievements/prairienohits");
                settings.achievements.cityNoHits.image = content.Load<Texture2D>("achievements/citynohits");
                settings.achievements.sur25.image = content.Load<Texture2D>("achievements/wave25");
                settings.achievements.sur50.image = content.Load<Texture2D>("achievements/wave50");
                settings.achievements.sur100.image = content.Load<Texture2D>("achievements/wave100");
                settings.startingUp = false;
            }
        }

        void PlayGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new LevelMenu(ScreenManager, settings), e.PlayerIndex);
        }

        void ScoresMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new HighScoreScreen(ScreenManager, settings.hs), e.PlayerIndex);
        }

        void SurvivalGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Survival mode is reached through LoadingScreen.Load rather than being added directly
            // on top of the menu.
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex,
                               new Survival(settings));
        }
 
        void ControlsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new ControlsMenuScreen(ScreenManager,false), e.PlayerIndex);
        }
        void OptionsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new OptionsMenuScreen(ScreenManager, settings,true), e.PlayerIndex);
        }

        void achievMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new AchievScreen(ScreenManager, settings.achievements), e.PlayerIndex);
        }
        void beastsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
                ScreenManager.AddScreen(new BeastsScreen(ScreenManager, false), e.PlayerIndex);
        }
        protected override void OnCancel(PlayerIndex playerIndex)
        {
            // Exiting here ends the whole game, not just this screen.
            ScreenManager.Game.Exit();
        }
    }
}
