/*
 * Holds the shared game options and state that menu screens pass to one another. The same
 * GameSettings object is handed to each screen, so changes made on one screen are seen by the
 * others. PlayerIndexEventArgs carries which controller triggered an event.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
namespace pigs
{
    internal class PlayerIndexEventArgs : EventArgs
    {
        PlayerIndex playerIndex;


        public PlayerIndexEventArgs(PlayerIndex playerIndex)
        {

            this.playerIndex = playerIndex;

        }
        public PlayerIndex PlayerIndex
        {

            // Menu selection handlers use this to open the next screen for the same controller.
            get { return playerIndex; }
        }
    }
}

namespace pigs
{
   public class GameSettings
    {
       public int numberOfPlayers;
       public bool useKeyboard;
       public bool playSound;
       public bool friendlyFire;
       public bool useRumble;
       public bool useMouse;
       public bool playMusic;
       public HighScores hs;
       public Achievments achievements;
       public bool startingUp;
       /// <summary>
       /// This is set in Menu.LoadContent, so it stays null until the main menu has loaded content.
       /// </summary>
       public SoundEffectInstance musicInstance;

        public GameSettings()
        {
            // Defaults are one player and keyboard input, with sound, music, friendly fire and
            // rumble on and the mouse off.
            numberOfPlayers = 1;
            useKeyboard = true;
            playSound = true;
            friendlyFire = true;
            useRumble = true;
            useMouse = false;
            hs = new HighScores();
            achievements = new Achievments();
            playMusic = true;
            startingUp = true;
        }


    }
}
