/*
 * Runs the shared gameplay of a level screen: it loads textures, sounds and players, steps the
 * pig, bullet, slop, power-up, explosion and scenery lists once per active update, resolves their
 * collisions, and draws them under a black score bar. loadCommonContent must run before any update
 * or draw, because it creates the lists, the random generator, the score bar texture and the
 * players. Each active frame, commonUpdate reads input through updatePlayers and moves everything
 * in updateNonPlayers. The collision methods then mostly flip active flags and change health and
 * score, and removeInActive deletes the flagged objects and spawns their explosions. The add
 * methods place pigs just past the right edge of the screen, lives and escaped are shared by all
 * players, and doEndGame adds one end or achievement screen and saves achievements.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Pigs.Enemies;
using Pigs.Weapons;

namespace pigs
{ 
    public class Level : GameScreen
    {


        /// <summary>
        /// Compared with "sur", "ont", "sk" and "bc" in doEndGame to choose which achievements can
        /// unlock, and passed on to the game over and win screens.
        /// </summary>
        public String levelName;
        /// <summary>
        /// Taken from the ScreenManager in loadCommonContent; commonDraw begins it, and drawStats
        /// writes the score bar through the batch passed to it.
        /// </summary>
        public SpriteBatch spriteBatch;
        public SpriteFont scoreFont;
        /// <summary>
        /// bulletCollisions draws rand.Next(1, POWERUP_CHANCE), which with 25 yields 1 to 24, so a
        /// destroyed pig drops a power-up with odds of 1 in 24; a value of 1 makes every kill drop
        /// one, and a value below 1 makes Next throw.
        /// </summary>
        public int POWERUP_CHANCE = 25;//ratio of pigs killed to powerups spawned

        //textures
        public List<Player> players;
        /// <summary>
        /// Shared by every Explosion created here; only the scale argument differs, from 0.3 for
        /// player bullets up to 2.0 for pig crashes and suicide blasts.
        /// </summary>
        public Texture2D explosionTexture;
        public Texture2D basicPigTexture, slopTexture; 
        public Texture2D starTexture, cornTexture;
        public Texture2D ScoreArea, heartTexture;
        /// <summary>
        /// Each texture is loaded once in loadCommonContent and handed to every pig of that kind
        /// created by the add methods and by bunny births.
        /// </summary>
        public Texture2D steelPigTexture,suicidePigTexture,bunnyPigTexture,drunkPigTexture,ninjaPigTexture,magicPigTexture,leaderPigTexture;
        //current scene
 
        public List<Pig> pigs;
        /// <summary>
        /// Holds bunnies born during the pig loop in updateNonPlayers; they are moved into pigs
        /// only after that loop, because adding to a List while foreach enumerates it throws
        /// InvalidOperationException.
        /// </summary>
        public List<Pig> newBunnies;
        /// <summary>
        /// Slops leave this list only from the front, and only when the front slop is inactive, in
        /// removeInActive.
        /// </summary>
        public List<Slop> slops;
        public List<Corn> cornBullets;  
        public List<Star> ninjaStars;
        /// <summary>
        /// Scenery that is drawn first and never takes part in collisions.
        /// </summary>
        public List<Scenery> background;
        /// <summary>
        /// Scenery that kills players on contact, stops player bullets, flames, corn and stars,
        /// sets off bombs and explodes pigs; it is drawn above the bullets and below the pigs.
        /// </summary>
        public List<Scenery> collidableBackground;
        public List<PowerUp> powerups;
        /// <summary>
        /// Purely visual; many methods add to it and removeInActive drops entries whose active flag
        /// has gone false.
        /// </summary>
        public List<Explosion> explosions;
        /// <summary>
        /// Each is a single SoundEffectInstance created once in loadCommonContent and played
        /// through playSound.
        /// </summary>
        public SoundEffectInstance pigDyingSound, explosionSound;

        //input
        public KeyboardState currentKeyboardState;
        /// <summary>
        /// updatePlayers copies each current state into its previous field before reading the new
        /// one, so the Player update methods can compare this frame with the last.
        /// </summary>
        public KeyboardState previousKeyboardState;
        /// <summary>
        /// These four pairs belong to physical pads one to four, not to players; which player a pad
        /// drives depends on useKeyboard, as laid out in updatePlayers and fireSlops.
        /// </summary>
        public GamePadState currentGamePad1State;
        public GamePadState previousGamePad1State;
        public GamePadState currentGamePad2State;
        public GamePadState previousGamePad2State;
        public GamePadState currentGamePad3State;
        public GamePadState previousGamePad3State;
        public GamePadState currentGamePad4State;
        public GamePadState previousGamePad4State;

        //rumble
        public Int64 gp1RumbleEndTime, gp2RumbleEndTime, gp3RumbleEndTime, gp4RumbleEndTime;

        /// <summary>
        /// Height in pixels of the black score bar across the top; it sizes ScoreArea, is the top
        /// of every player's bounds and is the lowest Y a pig is clamped to. loadCommonContent sets
        /// it to 30.
        /// </summary>
        public int SCORE_SPACE;

        //initialized variables
        public ContentManager content;
        /// <summary>
        /// Ranges from 0 to 1 and moves by 1/32 per update in commonUpdate, so a full fade takes 32
        /// updates.
        /// </summary>
        public float pauseAlpha;
        /// <summary>
        /// Captured once in loadCommonContent; spawn X positions, player bounds, the score bar
        /// width and the off-screen removal tests all use it.
        /// </summary>
        public Viewport viewport;
        public Random rand;
        /// <summary>
        /// Set by addSteel and cleared in removeInActive when the steel pig is removed, so addSteel
        /// keeps at most one steel pig at a time; basic and magic pig updates also receive it.
        /// </summary>
        public bool steelPigPresent;
        /// <summary>
        /// Besides limiting addLeader to one leader, this flag changes where newborn bunnies appear
        /// and is passed to each bunny update.
        /// </summary>
        public bool leaderPigPresent;
        /// <summary>
        /// loadCommonContent resets every entry to false but does not create the array, so it must
        /// already be assigned before that call.
        /// </summary>
        public bool[] wave;
        /// <summary>
        /// One pool for all players: it starts at 30 in loadCommonContent, destroyPlayer spends one
        /// per respawn, and a player who dies at zero lives is out for good.
        /// </summary>
        private int lives;
        /// <summary>
        /// Milliseconds of active play: commonUpdate adds ElapsedGameTime.Ticks / 10000 each active
        /// update, since 10,000 ticks make a millisecond. The division drops the fraction, so a
        /// 16.67 ms frame adds 16. Rumble end times use this same scale.
        /// </summary>
        public Int64 levelTime=0;
        /// <summary>
        /// When false the scenery lists stop moving; the flag is also passed to each slop's Update.
        /// </summary>
        public bool updateBackgrounds;
        /// <summary>
        /// Read by doEndGame for the survival achievements.
        /// </summary>
        public int CurWave;
        /// <summary>
        /// Counts pigs that pass X = -250, leaving out steel pigs; drawStats shows it, the win
        /// screen receives it, and the no-escape achievements need it to be zero.
        /// </summary>
        public int escaped = 0;
        protected GameSettings settings;
        /// <summary>
        /// Only stores the settings and the screen transition times; nothing is loaded until
        /// loadCommonContent runs.
        /// </summary>
        public Level(GameSettings set)
        {
            settings = set;
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        /// <summary>
        /// Must run before the first update or draw. It builds the object lists and takes the
        /// viewport before createPlayers, because createPlayers uses the viewport and SCORE_SPACE
        /// to set each player's bounds. Calling it again gives empty lists, fresh players, 30 lives
        /// and cleared steel and leader flags.
        /// </summary>
        public void loadCommonContent()
        {
            gp1RumbleEndTime = 0;
            gp2RumbleEndTime = 0;
            gp3RumbleEndTime = 0;
            gp4RumbleEndTime = 0;
            // Set before the ScoreArea texture and createPlayers, which both read it.
            SCORE_SPACE = 30;

            this.pigs = new List<Pig>();
            newBunnies = new List<Pig>();
            background = new List<Scenery>();
            collidableBackground = new List<Scenery>();
            slops = new List<Slop>();
            ninjaStars = new List<Star>();
            cornBullets = new List<Corn>();
            powerups = new List<PowerUp>();
            explosions = new List<Explosion>();

            //viewport
            viewport = ScreenManager.GraphicsDevice.Viewport;
            spriteBatch = ScreenManager.SpriteBatch;

            //random number generator
            rand = new Random();
            // A solid black strip as wide as the viewport and SCORE_SPACE tall, filled pixel by
            // pixel; for a 1280 pixel wide viewport the color array holds 1280 × 30 = 38,400
            // entries.
            ScoreArea = new Texture2D(ScreenManager.GraphicsDevice, viewport.Width, SCORE_SPACE);
            Color[] colorData = new Color[viewport.Width * SCORE_SPACE];
            for (int i = 0; i < colorData.Length; ++i) colorData[i] = Color.Black;
            ScoreArea.SetData(colorData);

            // The ContentManager is created only on the first call and then reused, so a repeat
            // call reuses it rather than building a second manager.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            scoreFont = content.Load<SpriteFont>("fonts/SpriteFont1");
            SoundEffect tmp = content.Load<SoundEffect>("sounds/pigDeath");
            // One reusable instance per sound effect; playSound plays it only when sound is
            // enabled.
            pigDyingSound = tmp.CreateInstance();
            tmp = content.Load<SoundEffect>("sounds/explosion");
            explosionSound = tmp.CreateInstance();

            //create the textures used by the pigs,bullets,players and the explosion
            explosionTexture = content.Load<Texture2D>("weapons/explosion");
            heartTexture = content.Load<Texture2D>("player/heart");
            basicPigTexture = content.Load<Texture2D>("enemies/flypig");
            steelPigTexture = content.Load<Texture2D>("enemies/steelpig");
            slopTexture = content.Load<Texture2D>("weapons/slop2");
            cornTexture = content.Load<Texture2D>("weapons/corngrid");
            starTexture = content.Load<Texture2D>("weapons/Star");
            suicidePigTexture = content.Load<Texture2D>("enemies/kamikaze");
            bunnyPigTexture = content.Load<Texture2D>("enemies/bunnypig");
            drunkPigTexture = content.Load<Texture2D>("enemies/drunkpig");
            ninjaPigTexture = content.Load<Texture2D>("enemies/ninjapig");
            magicPigTexture = content.Load<Texture2D>("enemies/magicpig");
            leaderPigTexture = content.Load<Texture2D>("enemies/generalpig");
            //load all users
            createPlayers();

            //set lives
            lives = 30;
            // Cleared so addSteel and addLeader can place one steel pig and one leader again after
            // a reload.
            steelPigPresent = false;
            leaderPigPresent = false;
            // Every wave entry starts out false.
            for (int i = 0; i < wave.Length; i++)
            {
                wave[i] = false;
            }
            updateBackgrounds = true;
            // Once the load has finished, we use ResetElapsedTime to tell the game's
            // timing mechanism that we have just finished a very long frame, and that
            // it should not try to catch up.
            ScreenManager.Game.ResetElapsedTime();
            // Restarting the clock at zero matches the rumble end times that were reset to zero at
            // the top of this method.
            levelTime = 0;
        }

        /// <summary>
        /// Player 1 is always created; players 2 to 5 are added in turn while numberOfPlayers
        /// exceeds the count already built, so values above 5 still give five players. Each player
        /// gets its own blimp and crosshair textures and start position, and all share the bounds
        /// from the left to the right edge and from SCORE_SPACE down to the viewport height.
        /// </summary>
        public void createPlayers()
        {
            players = new List<Player>();
            Texture2D balloonTex = content.Load<Texture2D>("player/blimpgrid");
            Texture2D aimerTex = content.Load<Texture2D>("player/smallcrosshairs");
            Player player1 = new Player(balloonTex, new Vector2(300.0f, 150.0f));

            // Player 1 passes 1 and 1.5f for these two values, while every other player passes
            // 1.5f and 2f.
            player1.Initialize(aimerTex, new Vector2(200.0f, 130.0f), content,1,1.5f,settings.playSound);
            player1.setBounds(0, viewport.Width, SCORE_SPACE, viewport.Height);
            // reset false means the player starts visible and solid rather than in the flashing
            // respawn state.
            player1.reset = false;
            players.Add(player1);
            if (settings.numberOfPlayers > 1)
            {
                balloonTex = content.Load<Texture2D>("player/blimpgreen");
                aimerTex = content.Load<Texture2D>("player/crosshairs3");
                Player player2 = new Player(balloonTex, new Vector2(200.0f, 100.0f));

                player2.Initialize(aimerTex, new Vector2(200.0f, 130.0f), content, 1.5f, 2f, settings.playSound);
                player2.setBounds(0, viewport.Width, SCORE_SPACE, viewport.Height);
                player2.reset = false;
                players.Add(player2);
            }
            if (settings.numberOfPlayers > 2)
            {
                balloonTex = content.Load<Texture2D>("player/blimpred");
                aimerTex = content.Load<Texture2D>("player/crosshairs2");
                Player player3 = new Player(balloonTex, new Vector2(200.0f, 200.0f));

                player3.Initialize(aimerTex, new Vector2(200.0f, 130.0f), content, 1.5f, 2f, settings.playSound);
                player3.setBounds(0, viewport.Width, SCORE_SPACE, viewport.Height);
                player3.reset = false;
                players.Add(player3);
            }
            if (settings.numberOfPlayers > 3)
            {
                balloonTex = content.Load<Texture2D>("player/blimppink");
                aimerTex = content.Load<Texture2D>("player/crosshairs4");
                Player player4 = new Player(balloonTex, new Vector2(100.0f, 50.0f));

                player4.Initialize(aimerTex, new Vector2(200.0f, 130.0f), content, 1.5f, 2f, settings.playSound);
                player4.setBounds(0, viewport.Width, SCORE_SPACE, viewport.Height);
                player4.reset = false;
                players.Add(player4);
            }
            if (settings.numberOfPlayers > 4)
            {
                balloonTex = content.Load<Texture2D>("player/blimporange");
                aimerTex = content.Load<Texture2D>("player/crosshairs5");
                Player player5 = new Player(balloonTex, new Vector2(100.0f, 250.0f));

                player5.Initialize(aimerTex, new Vector2(200.0f, 130.0f), content, 1.5f, 2f, settings.playSound);
                player5.setBounds(0, viewport.Width, SCORE_SPACE, viewport.Height);
                player5.reset = false;
                players.Add(player5);
            }
        }

        /// <summary>
        /// Responds to user input, opening the pause menu when asked or when a gamepad is disconnected.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // The null check comes first; the next line then reads ControllingPlayer.Value, which
            // throws if no controlling player is set.
            if (input == null)
                throw new ArgumentNullException("input");
            // Look up inputs for the active player profile.
            int playerIndex = (int)ControllingPlayer.Value;

            // Only the controlling player's pad is checked here; gameplay input for all players is
            // read separately in updatePlayers.
            GamePadState gamePadState = input.CurrentGamePadStates[playerIndex];

            // Pauses when this pad was connected on the previous frame and is not now, or when the
            // pause input is pressed.
            if ((!gamePadState.IsConnected && input.GamePadWasConnected[playerIndex]) || input.IsPauseGame(null))
            {
                ScreenManager.AddScreen(new PauseMenuScreen(settings), null);
            }
        }

        /// <summary>
        /// Reads keyboard, mouse and all four pads once per update and routes them to players. With
        /// one player, keyboard, pad one and the mouse all drive player 1. With more players and
        /// useKeyboard set, player 1 has keyboard and mouse and player n+1 reads pad n; without
        /// useKeyboard, player n reads pad n. The fifth player reads pad four.
        /// </summary>
        public void updatePlayers(GameTime gameTime)
        {
            //read the input
            previousGamePad1State = currentGamePad1State;
            // Previous states are saved before the new reads below, otherwise the previous and
            // current fields would hold the same state.
            previousKeyboardState = currentKeyboardState;
            previousGamePad2State = currentGamePad2State;
            previousGamePad3State = currentGamePad3State;
            previousGamePad4State = currentGamePad4State;
            currentKeyboardState = Keyboard.GetState();
            currentGamePad1State = GamePad.GetState(PlayerIndex.One);
            currentGamePad2State = GamePad.GetState(PlayerIndex.Two);
            currentGamePad3State = GamePad.GetState(PlayerIndex.Three);
            currentGamePad4State = GamePad.GetState(PlayerIndex.Four);
            MouseState mouse = Mouse.GetState();
            // Keyboard and pad one update player 1 one after the other, so either device can steer
            // the single player.
            if (settings.numberOfPlayers == 1)
            {
                //handle single player differently for rotation.
                players[0].Update(gameTime, currentKeyboardState, previousKeyboardState, settings);
                players[0].Update(gameTime, currentGamePad1State, previousGamePad1State, settings);
                // While the right mouse button is held, addSlop is called every update; its
                // cooldown limits how often a slop actually fires.
                if (settings.useMouse)
                {
                    players[0].Update(mouse, gameTime);
                    if (mouse.RightButton == ButtonState.Pressed)
                    {
                        addSlop(players[0], gameTime);
                    }
                }
            }
            else if (settings.numberOfPlayers > 1)
            {
                // With the keyboard in use, player 1 takes the keyboard and player 2 takes pad
                // one.
                if (settings.useKeyboard)
                {
                    players[0].Update(gameTime, currentKeyboardState, previousKeyboardState, settings);
                    players[1].Update(gameTime, currentGamePad1State, previousGamePad1State, settings);
                    if (settings.useMouse)
                    {
                        players[0].Update(mouse, gameTime);
                        if (mouse.RightButton == ButtonState.Pressed)
                        {
                            addSlop(players[0], gameTime);
                        }
                    }
                }
                else
                {
                    // Without the keyboard, players 1 and 2 take pads one and two.
                    players[0].Update(gameTime, currentGamePad1State, previousGamePad1State, settings);
                    players[1].Update(gameTime, currentGamePad2State, previousGamePad2State, settings);
                }
            }
            //only run for games with more than 2 players
            if (settings.numberOfPlayers > 2)
            {
                // The keyboard shifts every pad down by one player, so player 3 reads pad two with
                // the keyboard in use and pad three without it.
                if (settings.useKeyboard)
                {
                    players[2].Update(gameTime, currentGamePad2State, previousGamePad2State, settings);
                }
                else
                {
                    players[2].Update(gameTime, currentGamePad3State, previousGamePad3State, settings);

                }
            }
            //only run for games with more than 3 players
            if (settings.numberOfPlayers > 3)
            {
                if (settings.useKeyboard)
                {
                    players[3].Update(gameTime, currentGamePad3State, previousGamePad3State, settings);
                }
                else
                {
                    players[3].Update(gameTime, currentGamePad4State, previousGamePad4State, settings);
                }
            }
            //only run for games with more than 4 players
            if (settings.numberOfPlayers > 4)
            {
                // The fifth player reads pad four whether or not the keyboard is in use.
                players[4].Update(gameTime, currentGamePad4State, previousGamePad4State, settings);
            }
            // finishUpdate runs only after all input for all players has been applied this update.
            foreach (Player p in players)
            {
                p.finishUpdate(gameTime);
            }
        }
        //for rumble
        public void updateRumble()
        {
            //shut off rumble if it exceeds the time to rumble
            if (gp1RumbleEndTime < levelTime)
                GamePad.SetVibration(PlayerIndex.One, 0.0f, 0.0f);
            // Each pad's vibration is stopped once levelTime passes that pad's end time set by
            // applyRumble; for example, an end time of 12,500 ms is cut on the first update where
            // levelTime reaches 12,501 or more.
            if (gp2RumbleEndTime < levelTime)
                GamePad.SetVibration(PlayerIndex.Two, 0.0f, 0.0f);
            if (gp3RumbleEndTime < levelTime)
                GamePad.SetVibration(PlayerIndex.Three, 0.0f, 0.0f);
            if (gp4RumbleEndTime < levelTime)
                GamePad.SetVibration(PlayerIndex.Four, 0.0f, 0.0f);
        }

        /// <summary>
        /// Moves scenery and projectiles, runs the per-type update for each pig, merges newborn
        /// bunnies, advances explosions and power-ups, and then lets basic and ninja pigs fire and
        /// bounces pigs near the top and bottom edges. It creates objects but removes nothing;
        /// removal is left to removeInActive later in the same update.
        /// </summary>
        public void updateNonPlayers(GameTime gameTime)
        {
            // Scenery moves only while updateBackgrounds is true.
            if (updateBackgrounds)
            {
                foreach (Scenery s in background)
                {
                    s.Update();

                }
                foreach (Scenery s in collidableBackground)
                {
                    s.Update();

                }
            }
            // Projectiles move before the pigs, so ninja pigs test against bullet positions from
            // this update.
            updateBullets();

            //These things are only used if the level is having steelpigs/leaderpigsand need to be reset each time. 
            SteelPig tempSteelPig = null;
            Leader_Pig leadPig = null;
            // This first pass only finds the steel and leader pigs that later pig updates need; if
            // several share an ID, the last one in the list is kept.
            foreach (Pig p in this.pigs)
            {
                if (p.ID.Equals("steel"))//if a steel pig we need it's position for the other pigs
                {
                    tempSteelPig = (SteelPig)p;
                }
                if (p.ID.Equals("leader"))//if a leaderpig we need it's position for the other pigs                   
                {
                    leadPig = (Leader_Pig)p;
                }
            }

            //update normal pigs
            foreach (Pig p in this.pigs)
            {
                //update the correct type of pig
                if (p.ID.Equals("suicide"))
                {
                    // Suicide pigs head for the position returned by getLowestPlayer, the living
                    // player with the least health.
                    p.suiUpdate(gameTime, collidableBackground, getLowestPlayer().position);
                }
                else if (p.ID.Equals("basic"))
                {
                    // Basic pigs receive the steel pig found above, which may be null, together
                    // with the steel flag.
                    p.basicUpdate(gameTime, tempSteelPig, steelPigPresent, this.pigs, collidableBackground);
                }
                else if (p.ID.Equals("drunk"))
                {
                    p.drunkUpdate(gameTime);
                }
                else if (p.ID.Equals("ninja"))
                {

                    // The center is captured before ninjaUpdate moves the pig, so e2 marks the
                    // start point and e the point after the update.
                    Vector2 pc = p.center();
                            foreach (Player pl in players)
                            {//update the ninja which will return a boolean detting if it = hit a player. (and the player who it hit)
                                // ninjaUpdate runs once per player, each time with that player's
                                // bullets, so with three players a ninja pig is updated three
                                // times per frame.
                                if (p.ninjaUpdate(gameTime, pl.bullets, collidableBackground, this.pigs))
                                {//if it hits a player create explosions for it and itself.
                                    Explosion e = new Explosion(explosionTexture, p.center(), 1.0f);
                                    Explosion e2 = new Explosion(explosionTexture, pc, 1.0f);
                                    explosions.Add(e);
                                    explosions.Add(e2);
                                }
                            }//end for each player

                        }
                        else if (p.ID.Equals("magic"))
                        {
                            p.magicUpdate(gameTime, collidableBackground, players,this.pigs,steelPigPresent);
                        }
                        else if (p.ID.Equals("bunny"))
                        {
                            // A true result from bunnyUpdate asks for a new bunny at this pig's
                            // position.
                            if (p.bunnyUpdate(gameTime, collidableBackground, this.pigs, leaderPigPresent, leadPig))
                            {

                                // The 100 cap counts only the pigs already in the list, not
                                // bunnies queued in newBunnies during this same loop.
                                if (!leaderPigPresent && this.pigs.Count < 100)
                                {
                                    Bunny_Pig newBunny = new Bunny_Pig(bunnyPigTexture, p.position, settings.numberOfPlayers);
                                    newBunnies.Add(newBunny);
                                }
                                else if (leaderPigPresent && this.pigs.Count < 100)
                                {
                                    // With a leader present the newborn appears 25 pixels up and
                                    // to the left of its parent.
                                    Bunny_Pig newBunny = new Bunny_Pig(bunnyPigTexture, new Vector2(p.position.X - 25, p.position.Y - 25), settings.numberOfPlayers);
                                    newBunnies.Add(newBunny);
                                }
                            }

                        }
                        else if (p.ID.Equals("steel"))
                        {
                            // Steel pigs get only the Y coordinate of the weakest living player,
                            // truncated to an int.
                            p.steelUpdate(gameTime, collidableBackground, (int)getLowestPlayer().position.Y);
                        }
                        else if (p.ID.Equals("leader"))
                        {
                            p.leaderUpdate(gameTime, collidableBackground, this.pigs);
                        }
                        else
                        {
                            // Any ID not matched above uses the plain Update.
                            p.Update(gameTime);
                        }


                // Keeps each pig out of the score bar and on screen; for a 600 pixel tall viewport
                // and a pig 50 pixels tall, Y is held between 30 and 550.
                p.position.Y = MathHelper.Clamp(p.position.Y, SCORE_SPACE, viewport.Height - p.Height);
                    }

                    //handle new bunny pigs
                foreach (Pig p in newBunnies)
            {
                // Bunnies born in the loop above join the main list here, after enumeration has
                // ended.
                this.pigs.Add(p);
            }
            // Cleared so the same bunnies are not added again on the next update.
            newBunnies.Clear();


                //update explosions
                foreach (Explosion e in explosions)
            {
                // Explosions advance their animation here; removeInActive drops the finished ones.
                e.Update();

            }


                //update powerups
                foreach (PowerUp p in powerups)
            {
                // Power-ups receive the game time here; inactive ones are removed in
                // removeInActive.
                p.Update(gameTime);

            }
                //update the pigs

                foreach (Pig p in this.pigs)
            {
                //update the correct type of pig
                if (p.ID.Equals("basic") && rand.Next(0, 100) == 1) //if it's a flypig with a bullet timer
                {
                    // Reached when Next(0, 100) returns exactly 1, a chance of 1 in 100 per basic
                    // pig per update. The corn starts at the pig's left edge, halfway down its
                    // height.
                    Vector2 pos = new Vector2(p.position.X, p.position.Y + (p.Height / 2));
                    Corn c = new Corn(cornTexture, pos);

                    // The random vector is negated, so both components are negative; drawing 4 and
                    // 15 gives (-4, -15).
                    c.Initialize(-1 * new Vector2(rand.Next(3, 6), rand.Next(10, 20)));
                    // Buffed pigs add 3 to the corn's damage.
                    if (p.buff)
                        c.Damage += 3;
                    cornBullets.Add(c);
                }
                else if (p.ID.Equals("ninja") && rand.Next(0, 50) == 1)
                {
                    // Next(0, 50) == 1 gives each ninja pig a 1 in 50 chance per update; the
                    // target is any of the players by random index, with no check that the player
                    // is alive.
                    Star star = new Star(starTexture, p.position);
                    star.Initialize(players[rand.Next(settings.numberOfPlayers)].position, p.position);
                    if (p.buff)
                        star.damage += 3.0f;
                    ninjaStars.Add(star);
                }

                //bounce pigs off the top and bottom of the screen
                if (p.position.Y - viewport.Y < 10 && p.vertSpeed < 0)
                        {
                            // A pig within 10 pixels of the top and still rising is sent downward
                            // at speed 1.
                            p.vertSpeed = 1.0f;
                        }
                else if (viewport.Height - (p.position.Y + p.texture.Height) < 10 && p.vertSpeed > 0)
                        {
                            // A pig within 10 pixels of the bottom and still sinking has its
                            // vertical speed zeroed.
                            p.vertSpeed = 0.0f;
                        }

                    }
                }

        /// <summary>
        /// Per-update entry point for a level. The fade runs even while paused, but the game
        /// objects move only while the screen is active, and in a fixed order: input, movement,
        /// rumble timeout, collisions, slop firing, and finally removeInActive, so everything
        /// flagged this update is removed and exploded before the next draw.
        /// </summary>
        public void commonUpdate(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // The base update receives false for coveredByOtherScreen; the real value is still
            // used below to fade toward the pause overlay.
            base.Update(gameTime, otherScreenHasFocus, false);

            // Gradually fade in or out depending on whether we are covered by the pause screen.
            if (coveredByOtherScreen)
                pauseAlpha = Math.Min(pauseAlpha + 1f / 32, 1);
            else
                pauseAlpha = Math.Max(pauseAlpha - 1f / 32, 0);

            // if the game is running update the game objects
            if (IsActive)
            {
                //update the players and their actions
                updatePlayers(gameTime);
                //update the pigs , backgrounds, and powerups
                updateNonPlayers(gameTime);

                // Rumble timeouts are checked after the updates and before collisions that may
                // start new rumble.
                updateRumble();


                //check the collisions
                foreach (Player player in players)
                {
                    // Players who are out of lives skip these checks, but their pigs, bullets and
                    // bombs already in flight are still handled elsewhere.
                    if (player.alive)
                    {
                        playerCollisions(player, gameTime); //does collisions between players and other objects
                        bulletCollisions(gameTime,player); //does collisions with bullets and other objects

                    }
                }

                // Player bullets and flames hurt other players only when friendly fire is enabled.
                if (settings.friendlyFire)
                    bulletPlayerCollisions();

                // Slops are fired after collisions, so a new slop takes part in collisions from
                // the next update.
                fireSlops(gameTime);
                cornCollisions();//corn with background player and explosion
                starCollisions(); //star with background player and explosion
                PigSceneryCollision();//pig and background explosion
                // Runs last, after every collision method has flagged objects, so flagged objects
                // are cleared in the same update.
                removeInActive();//remove stuff and explosions

                // Losing is decided here once no player is alive; winning comes from a call to
                // doEndGame(true) made elsewhere.
                if (allPlayersDead())
                    doEndGame(false);

                // levelTime advances only during active updates, so pauses do not use up rumble
                // time.
                levelTime = gameTime.ElapsedGameTime.Ticks / 10000 + levelTime;
            }
        }

        /// <summary>
        /// Fires a slop for each held F key or left trigger, following the same device-to-player
        /// mapping as updatePlayers; addSlop applies the cooldown, so holding the control keeps
        /// firing at the cooldown rate.
        /// </summary>
        public void fireSlops(GameTime gameTime)
        {
            if (settings.numberOfPlayers == 1)
            {
                if (currentKeyboardState.IsKeyDown(Keys.F) || currentGamePad1State.IsButtonDown(Buttons.LeftTrigger))
                {
                    addSlop(players[0], gameTime);
                }
            }//endif
            else if (settings.useKeyboard)
            {
                if (currentKeyboardState.IsKeyDown(Keys.F))
                    addSlop(players[0], gameTime);
                // With the keyboard in use, pad n drives player n+1, so pad one belongs to player
                // 2.
                if (currentGamePad1State.IsButtonDown(Buttons.LeftTrigger) && settings.numberOfPlayers > 1)
                    addSlop(players[1], gameTime);
                if (currentGamePad2State.IsButtonDown(Buttons.LeftTrigger) && settings.numberOfPlayers > 2)
                    addSlop(players[2], gameTime);
                if (currentGamePad3State.IsButtonDown(Buttons.LeftTrigger) && settings.numberOfPlayers > 3)
                    addSlop(players[3], gameTime);
                if (currentGamePad4State.IsButtonDown(Buttons.LeftTrigger) && settings.numberOfPlayers > 4)
                    addSlop(players[4], gameTime);
            }
            else
            {//if not single player and not useing the keyboard
                // Without the keyboard, pad n drives player n; in this branch no pad is checked
                // for a fifth player.
                if (currentGamePad1State.IsButtonDown(Buttons.LeftTrigger))
                    addSlop(players[0], gameTime);
                if (currentGamePad2State.IsButtonDown(Buttons.LeftTrigger) && settings.numberOfPlayers > 1)
                    addSlop(players[1], gameTime);
                if (currentGamePad3State.IsButtonDown(Buttons.LeftTrigger) && settings.numberOfPlayers > 2)
                    addSlop(players[2], gameTime);
                if (currentGamePad4State.IsButtonDown(Buttons.LeftTrigger) && settings.numberOfPlayers > 3)
                    addSlop(players[3], gameTime);
            }//endelse
        }

         
        /// <summary>
        /// Vibrates the pad that belongs to player p at the given strengths and records when it
        /// should stop: time is in levelTime milliseconds, so 500 with levelTime at 12,000 sets an
        /// end time of 12,500, and updateRumble clears it after that.
        /// </summary>
        public void applyRumble(Player p, float left, float right, int time)
        {
            //Player 1
            if(!settings.useRumble)
                return;
            // && binds tighter than ||, so in single-player pad one vibrates whatever input is in
            // use; in multiplayer with the keyboard, player 1 matches no branch and no pad
            // vibrates.
            if (p.Equals(players[0]) && !settings.useKeyboard || settings.numberOfPlayers == 1)
            {//player 1
                GamePad.SetVibration(PlayerIndex.One, left, right);
                gp1RumbleEndTime = levelTime + time;
            }
            if ((settings.numberOfPlayers > 1 && p.Equals(players[1]) && !settings.useKeyboard))
            {//player 2
                GamePad.SetVibration(PlayerIndex.Two, left, right);
                gp2RumbleEndTime = levelTime + time;
            }
            // With the keyboard in use, the pad index shifts down by one, matching updatePlayers:
            // player 2 vibrates pad one, player 3 pad two and so on.
            if (((settings.numberOfPlayers > 1 && p.Equals(players[1]) && settings.useKeyboard)))
            {//player 2 using the keyboard for p1
                GamePad.SetVibration(PlayerIndex.One, left, right);
                gp1RumbleEndTime = levelTime + time;
            }
            if ((settings.numberOfPlayers > 2 && p.Equals(players[2]) && !settings.useKeyboard))
            {//player 3
                GamePad.SetVibration(PlayerIndex.Three, left, right);
                gp3RumbleEndTime = levelTime + time;
            }
            if ((settings.numberOfPlayers > 2 && p.Equals(players[2]) && settings.useKeyboard))
            {//player 3 using the keyboard for p2
                GamePad.SetVibration(PlayerIndex.Two, left, right);
                gp2RumbleEndTime = levelTime + time;
            }
            if ((settings.numberOfPlayers > 3 && p.Equals(players[3]) && !settings.useKeyboard))
            {//player 4
                GamePad.SetVibration(PlayerIndex.Four, left, right);
                gp4RumbleEndTime = levelTime + time;
            }
            if ((settings.numberOfPlayers > 3 && p.Equals(players[3]) && settings.useKeyboard))
            {//player 4 using the keyboard for p3
                GamePad.SetVibration(PlayerIndex.Three, left, right);
                gp3RumbleEndTime = levelTime + time;
            }
            if ((settings.numberOfPlayers > 4 && p.Equals(players[4]) && settings.useKeyboard))
            {//if not, do it for last player for keyboard input
                GamePad.SetVibration(PlayerIndex.Four, left, right);
                gp4RumbleEndTime = levelTime + time;
            }

        }
        /*objects that collide with player such as corn and level background*/                   
        public void playerCollisions(Player player, GameTime gameTime)
        {
            //if active and in damage mode
            if (player.active)
            {
                //check coll with pigs
                foreach (Pig p in this.pigs)
                {
                    // Pig contact is checked only while the player is active, so a flashing
                    // respawned player passes through pigs.
                    if (player.checkCollision(p))
                    {
                        // A steel pig forces health to -1, so the player dies whatever the damage,
                        // and the pig is removed as well.
                        if (p.ID.Equals("steel")) //if steel
                        {
                            player.health = -1;
                            player.notHit = false;
                            p.active = false;
                        }
                        else //remove the pig outright and hurt the pig
                        { 
                            p.active = false;
                        }
                        // The pig's damage is applied and its value is still added to the player's
                        // score, so ramming a pig scores like shooting it.
                        player.applyDamage(p.damage);
                        applyRumble(player, 0.5f, 0.0f, 500);//apply rumbler or something for q seconds for n left and m right on p
                        player.score += p.value;
                        applyRumble(player, 0.5f, 0.0f, 500);//apply rumbler or something for q seconds for n left and m right on p
                    }
                }
                //check background coll
                foreach (Scenery s in collidableBackground)
                {
                    // Touching collidable scenery sets health to 0, and destroyPlayer below
                    // handles the death in this same call.
                    if (player.checkCollision(s))
                    {
                        player.notHit = false;
                        player.health = 0;
                    }
                }
                //check powerup coll
                foreach (PowerUp r in powerups)
                {
                    // A plain rectangle test is used for power-ups; applyPowerUp sets the power-up
                    // inactive so it is not applied again.
                    if (r.rectangle.Intersects(player.rectangle))
                    {
                        applyPowerUp(player, r);
                    }

                }
            }//endif active
            // Called whether or not the player is active; it does nothing while health is above
            // zero.
            destroyPlayer(player, gameTime);
            // A resetting player flips visibility each update to flash; at 60 updates per second
            // that is 30 blinks a second.
            if (player.reset)//if resetting then make the player flash 
            {
                if (player.visible)
                {
                    player.visible = false;
                }
                else
                {
                    player.visible = true;
                }
                // 30,000,000 ticks is 3 seconds since resetTimer, after which the player is solid
                // and visible again.
                if ((gameTime.TotalGameTime - player.resetTimer).Ticks > 30000000)//the reset ends the player becomes active again.
                {

                    player.visible = true;
                    player.active = true;
                    player.reset = false;
                }
            }
        }//end playercollisions

        public void doEndGame(Boolean passed)
        {
            if (!passed)
            {
                // The 25 wave check comes before the 50 wave check, so a run past wave 50 unlocks
                // the 25 wave achievement first if it is still locked.
                if (levelName.Equals("sur") && CurWave > 25 && !settings.achievements.sur25.achived)
                {
                    settings.achievements.sur25.achived = true;
                    ScreenManager.AddScreen(new AcheiveWinScreen(this.ScreenManager, settings.achievements.sur25),null);
                }
                else if (levelName.Equals("sur") && CurWave > 50 && !settings.achievements.sur50.achived)
                {
                    settings.achievements.sur50.achived = true;
                    ScreenManager.AddScreen(new AcheiveWinScreen(this.ScreenManager, settings.achievements.sur50), null);
                }
                else
                    ScreenManager.AddScreen(new GameOverScreen(players, settings,levelName), null);
            }

            if (passed)
            {//Game is won if passed, check if perfects were all accuracy
                // Each flag becomes true if any single player qualifies: notHit for no hits,
                // accuracy above 90 for aim.
                Boolean noHits = false, aim = false;
                foreach (Player p in players)
                {
                    //check for no hits perfect
                    if (p.notHit)
                        noHits = true;
                    //check for perfect aim
                    if (p.accuracy > 90)
                        aim = true;
                    
                }

                // At most one screen is added: the first matching achievement in this chain is
                // awarded, in the order no escape, survival, aim, no hits; otherwise the normal
                // win screen is shown.
                if (escaped == 0 && levelName.Equals("ont") && !settings.achievements.cityNoEscape.achived)
                {
                    settings.achievements.cityNoEscape.achived = true;
                    ScreenManager.AddScreen(new AcheiveWinScreen(this.ScreenManager, settings.achievements.cityNoEscape), null);
                }
                else if (escaped == 0 && levelName.Equals("sk") && !settings.achievements.skNoEscape.achived)
                {
                    settings.achievements.skNoEscape.achived = true;
                    ScreenManager.AddScreen(new AcheiveWinScreen(this.ScreenManager, settings.achievements.skNoEscape), null);
                }
                else if (escaped == 0 && levelName.Equals("bc") && !settings.achievements.bcNoEscape.achived)
                {
                    settings.achievements.bcNoEscape.achived = true;
                    ScreenManager.AddScreen(new AcheiveWinScreen(this.ScreenManager, settings.achievements.bcNoEscape), null);
                }
                else if (levelName.Equals("sur") && !settings.achievements.sur25.achived)
                {
                    settings.achievements.sur25.achived = true;
                    ScreenManager.AddScreen(new AcheiveWinScreen(this.ScreenManager, settings.achievements.sur25), null);
                }
                else if (levelName.Equals("sur") && !settings.achievements.sur50.achived)
                {
                    settings.achievements.sur50.achived = true;
                    ScreenManager.AddScreen(new AcheiveWinScreen(this.ScreenManager, settings.achievements.sur50), null);
                }
                else if (levelName.Equals("sur") && !settings.achievements.sur100.achived)
                {
                    settings.achievements.sur100.achived = true;
                    ScreenManager.AddScreen(new AcheiveWinScreen(this.ScreenManager, settings.achievements.sur100), null);
                }
                else if (aim && levelName.Equals("ont") && !settings.achievements.cityAim.achived)
                {
                    settings.achievements.cityAim.achived=true;     
                    ScreenManager.AddScreen(new AcheiveWinScreen(this.ScreenManager, settings.achievements.cityAim), null);
                }
                else if (aim && levelName.Equals("sk") && !settings.achievements.skAim.achived)
                {
                    settings.achievements.skAim.achived=true;     
                    ScreenManager.AddScreen(new AcheiveWinScreen(this.ScreenManager, settings.achievements.skAim), null);
                }
                else if (aim && levelName.Equals("bc") && !settings.achievements.bcAim.achived)
                {
                    settings.achievements.bcAim.achived=true;     
                    ScreenManager.AddScreen(new AcheiveWinScreen(this.ScreenManager, settings.achievements.bcAim), null);
                }
                else if (noHits && levelName.Equals("ont") && !settings.achievements.cityNoHits.achived)
                {
                    settings.achievements.cityNoHits.achived=true;     
                    ScreenManager.AddScreen(new AcheiveWinScreen(this.ScreenManager, settings.achievements.cityNoHits), null);
                }
                else if (noHits && levelName.Equals("sk") && !settings.achievements.skNoHits.achived)
                {
                    settings.achievements.skNoHits.achived=true;     
                    ScreenManager.AddScreen(new AcheiveWinScreen(this.ScreenManager, settings.achievements.skNoHits), null);
                }
                else if (noHits && levelName.Equals("bc") && !settings.achievements.bcNoHits.achived)
                {
                    settings.achievements.bcNoHits.achived=true;     
                    ScreenManager.AddScreen(new AcheiveWinScreen(this.ScreenManager, settings.achievements.bcNoHits), null);
                }
                else
                    ScreenManager.AddScreen(new WinScreen(players, settings,levelName,escaped), null);
            }
            // Achievements are saved at the end of every call, won or lost.
            settings.achievements.saveAchievments();
        }
        /// <summary>
        /// Returns true when no player is alive, and also for an empty player list.
        /// </summary>
        public Boolean allPlayersDead()
        {
            foreach (Player p in players)
            {
                if (p.alive)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Every sound in this class goes through here, so turning off playSound silences them all.
        /// </summary>
        public void playSound(SoundEffectInstance sound)
        {
            if (settings.playSound)
            {
                sound.Play();
            }
        }
        /*checks to see if pigs hit background (bottom of screen for instance) explodes those pigs*/
        public void PigSceneryCollision()
        {
            // A pig touching scenery is only flagged here with a large explosion; removeInActive
            // deletes it later and may add a second explosion for its type.
            foreach (Pig p in pigs)
            {
                foreach (Scenery s in collidableBackground)
                {
                    if (p.checkCollision(s))
                    {
                        p.active = false;
                        Explosion explode = new Explosion(explosionTexture, p.center(),2.0f);
                        explosions.Add(explode);
                    }
                }
            }
        }

        /// <summary>
        /// Deletes flagged objects and handles their side effects: pig explosions, suicide pig
        /// blasts, clearing the steel and leader flags, and the dying sound. It also flags pigs
        /// that have escaped and removes off-screen projectiles, finished power-ups and explosions,
        /// and old scenery and slops.
        /// </summary>
        public void removeInActive()
        {
            //delete pigs and sound effects
            for (int i = 0; i < pigs.Count; i++)
            {
                // The pig list walks by index so RemoveAt can be used inside the loop; the i--
                // below keeps the next pig from being skipped.
                if (!pigs[i].active)
                {//if not active...
                    // A removed steel pig only clears its flag so addSteel can place another; it
                    // gets no explosion here.
                    if (pigs[i].ID.Equals("steel")) //if steel re-open to create a steel pig
                    {
                        steelPigPresent = false;
                    }
                    else if (pigs[i].ID.Equals("basic") && (!pigs[i].escaped))
                    {
                        Explosion e = new Explosion(explosionTexture, pigs[i].center(), 1.0f);
                        explosions.Add(e);
                    }
                    else if (pigs[i].ID.Equals("ninja") && (!pigs[i].escaped))
                    {
                        Explosion e = new Explosion(explosionTexture, pigs[i].center(), 1.0f);
                        explosions.Add(e);
                    }
                    else if (pigs[i].ID.Equals("magic") && (!pigs[i].escaped))
                    {
                        Explosion e = new Explosion(explosionTexture, pigs[i].center(), 1.0f);
                        explosions.Add(e);
                    }
                    else if (pigs[i].ID.Equals("bunny") && (!pigs[i].escaped))
                    {
                        Explosion e = new Explosion(explosionTexture, pigs[i].center(), 1.0f);
                        explosions.Add(e);
                    }
                    else if (pigs[i].ID.Equals("leader")) //if leader re-open to create a leader pig
                    {
                        leaderPigPresent = false;
                        if (!pigs[i].escaped)
                        {
                            Explosion e = new Explosion(explosionTexture, pigs[i].center(), 1.0f);
                            explosions.Add(e);
                        }
                    }
                    else if (pigs[i].ID.Equals("drunk") && (!pigs[i].escaped))
                    {
                        Explosion e = new Explosion(explosionTexture, pigs[i].center(), 1.0f);
                        explosions.Add(e);
                    }
                    else if (pigs[i].ID.Equals("suicide") && (!pigs[i].escaped))
                    {
                        // A suicide pig that did not escape damages every pig by distance before
                        // it is removed.
                        float tD =0;
                        foreach (Pig p in pigs)
                        {
                            // The loop includes the exploding pig itself at distance 0.
                            tD = Vector2.Distance(pigs[i].center(), p.center());

                            // Within 50 pixels a pig loses the suicide pig's full damage, from 50
                            // to 100 it loses 6, and from 100 to 150 it loses 1; a pig 70 pixels
                            // away loses 6.
                            if (0 <= tD && tD < 50) //special case for close explosions
                            {
                                p.health = p.health - pigs[i].damage;
                            }
                            else if (50 <= tD && tD < 100)
                            {
                                p.health = p.health - 6;
                            }
                            else if (100 <= tD && tD < 150)
                            {
                                p.health--;
                            }
                            // Other suicide pigs within 100 pixels are set to -1 health, which
                            // sets up chain explosions.
                            if ((tD < 100) && (p.ID.Equals("suicide")))
                            {
                                p.health = -1;
                            }
                        }//exit foreach
                        foreach (Player player in players)
                        {
                            // Every player in range takes blast damage, including ones that are
                            // not active.
                            SuicidePigPlayerDamage(player, pigs[i]);
                        }//end for each player

                        Explosion e = new Explosion(explosionTexture, pigs[i].center(), 2.0f);
                        explosions.Add(e);

                    }
                    // Escaped pigs leave silently; every other removed pig plays the dying sound.
                    if (!pigs[i].escaped)
                        playSound(pigDyingSound);
                    this.pigs.RemoveAt(i);
                    // Steps back so the pig shifted into slot i is checked next.
                    i--;

                }
            }//end for i
            //delete corn,stars and explode with no effect
            for (int i = 0; i < cornBullets.Count; i++)
            {
                // Corn is removed when inactive or once it falls below the bottom of the viewport,
                // with a small explosion in both cases.
                if (!cornBullets[i].active || cornBullets[i].position.Y > viewport.Height)
                {
                    Explosion e = new Explosion(explosionTexture, cornBullets[i].center(),0.5f);
                    explosions.Add(e);
                    cornBullets.RemoveAt(i);
                }
            }//end for i
            for (int i = 0; i < ninjaStars.Count; i++)
            {
                // Stars are removed when inactive or when they leave through the top or bottom of
                // the viewport.
                if (!ninjaStars[i].active || ninjaStars[i].position.Y < 0 || ninjaStars[i].position.Y > viewport.Height)
                {
                    Explosion e = new Explosion(explosionTexture, ninjaStars[i].center(), 0.5f);
                    explosions.Add(e);
                    ninjaStars.RemoveAt(i);
                }
            }
                //delete old player bullets
            foreach (Player p in players)
            {
                // Each player clears its own finished bullets.
                p.removeOldBullets();
            }//end for each
                //remove pigs that have escaped
                foreach (Pig p in this.pigs)
            {
                // This runs after the removal loop above, so a pig flagged here as escaped is
                // removed on the next call, and with no explosion because escaped is set.
                if (p.position.X < -250)
                {
                    if(!p.ID.Equals("steel"))
                        escaped++;//dont count steel
                    p.active = false;
                    p.escaped = true;

                }//end if
                }//end foreach


                //remove old powerups
                for (int i = 0; i < powerups.Count; i++)
            {
                // Drops power-ups that applyPowerUp or their own update has made inactive.
                if (!powerups[i].active)
                {
                    powerups.RemoveAt(i);
                }
            }//end for i

            //remove old explosions
            for (int i = 0; i < explosions.Count; i++)
            {
                // Drops explosions whose animation has made them inactive.
                if (!explosions[i].active)
                {
                    explosions.RemoveAt(i);
                }
            }//end for i

            //remove old backgrounds if far enough away
            if (background.Count > 0)
            {
                // Only the first entry is examined, so at most one scenery item per list is
                // removed per call once its right edge is 50 pixels past the left side.
                if (background[0].rectangle.Right < -50)
                {
                    background.RemoveAt(0);
                }
            }
            if (collidableBackground.Count > 0)
            {
                if (collidableBackground[0].rectangle.Right < -50)
                {
                    collidableBackground.RemoveAt(0);
                }
            }
            if (slops.Count > 0)
            {
                // Likewise only the first slop is examined, so at most one slop is removed per
                // call.
                if (!slops[0].Active)
                {
                    slops.RemoveAt(0);
                }
            }

        }//end removeInActive

        /// <summary>
        /// Applies a suicide pig's blast to one player in three distance bands: full damage within
        /// 50 pixels, half from 50 to 100, and a quarter from 100 to 150, with weaker rumble
        /// farther out. With damage 20 at 80 pixels the player takes 10; at 150 pixels or more the
        /// player takes nothing.
        /// </summary>
        public void SuicidePigPlayerDamage(Player player, Pig pig)
        {
            float dist = Vector2.Distance(pig.center(), player.center());
            if (0 <= dist && dist < 50)
            {
                player.applyDamage(pig.damage);
                applyRumble(player, 0.8f, 0.0f, 500);//apply rumbler or something for q seconds for n left and m right on p
            }
            else if (50 <= dist && dist < 100)
            {
                player.applyDamage(pig.damage / 2);
                applyRumble(player, 0.5f, 0.0f, 500);//apply rumbler or something for q seconds for n left and m right on p
            }
            else if (100 <= dist && dist < 150)
            {
                player.applyDamage(pig.damage / 4);
                applyRumble(player, 0.2f, 0.0f, 500);//apply rumbler or something for q seconds for n left and m right on p
            }
        }

        /// <summary>
        /// Moves corn, stars, every player's bullets and the slops; called at the start of
        /// updateNonPlayers, before the pigs move.
        /// </summary>
        public void updateBullets()
        {
            foreach (Corn tempCorn in cornBullets)
            {
                tempCorn.Update();

            }

            foreach (Star tempStar in ninjaStars)
            {
                tempStar.Update();

            }

            foreach (Player p in players)
            {
                p.updateBullets();
            }



            foreach (Slop slop in slops)
            {
                // Slops receive the pig list and updateBackgrounds as well.
                slop.Update(pigs, updateBackgrounds);
            }

        }

        //***********************************************
        //players hitting other players
        #region friendly fire
        public void bulletPlayerCollisions()
        {
            // Checks every ordered pair of different players, so each player's shots are tested
            // against every other active, living player.
            for (int j = 0; j < players.Count; j++)
            {
                for (int k = 0; k < players.Count; k++)
                {
                    if (players[k].active && players[k].alive && j != k)
                    {
                        foreach (Bullet bul in players[j].bullets)
                        {
                            // A bullet that hits another player is spent and leaves a small
                            // explosion.
                            if (bul.active && bul.checkCollision(players[k]))
                            {
                                players[k].applyDamage(bul.damage);
                                Explosion e = new Explosion(explosionTexture, bul.center(), 0.3f);
                                explosions.Add(e);
                                bul.active = false;
                            }
                        }

                        foreach (Flame flame in players[j].flames)
                        {
                            if (flame.active && flame.checkCollision(players[k]))
                            {
                                // Flames are not spent on hitting a player, so they deal damage on
                                // every update they overlap.
                                players[k].applyDamage(flame.damage);
                            }
                        }
                    }//endif
                }//end for k
            }//end for j
        }
        #endregion
        //***********************************************
        //*********Corn pig bullets****************
        #region corn
        public void cornPlayerCollision(Player player)
        {
            // Only active players are hit; a spent corn is left for removeInActive to delete.
            foreach (Corn p in cornBullets)
            {
                if (player.active && p.checkCollision(player))
                {
                    p.active = false;
                    player.applyDamage(p.Damage);
                    applyRumble(player, 0.2f, 0.0f, 500);//apply rumbler or something for q seconds for n left and m right on p
                }
            }
        }

        /// <summary>
        /// Player hits are tested before scenery, so corn that strikes a player and scenery in the
        /// same update is handled by the player test first.
        /// </summary>
        public void cornCollisions()
        {
            foreach (Player p in players)
            {
                cornPlayerCollision(p);
            }
            foreach (Corn c in cornBullets)
            {
                foreach (Scenery s in collidableBackground)
                {
                    if (c.checkCollision(s))
                    {
                        c.active = false;
                        Explosion e = new Explosion(explosionTexture, c.center(), 0.5f);
                        explosions.Add(e);
                    }
                }
            }
        }
        #endregion
        //***********ninja pig bullets**************
        #region stars
        public void starPlayerCollision(Player player)
        {
            // Same as cornPlayerCollision but for ninja stars, with stronger rumble.
            foreach (Star p in ninjaStars)
            {
                if (player.active && p.checkCollision(player))
                {
                    p.active = false;
                    player.applyDamage(p.damage);
                    applyRumble(player, 0.4f, 0.0f, 500);//apply rumbler or something for q seconds for n left and m right on p
                }
            }
        }

        /// <summary>
        /// Players are checked first, then scenery, as with corn.
        /// </summary>
        public void starCollisions()
        {
            foreach (Player p in players)
            {
                starPlayerCollision(p);
            }            
            foreach (Star c in ninjaStars)
            {
                foreach (Scenery s in collidableBackground)
                {
                    if (c.checkCollision(s))
                    {
                        c.active = false;
                        Explosion e = new Explosion(explosionTexture, c.center(), 0.5f);
                        explosions.Add(e);
                    }
                }
            }
        }
        #endregion
        //**********************************************
        public void bulletCollisions(GameTime time, Player player)
        {
            // Resolves one player's bullets, flames and bombs against scenery, pigs, corn and
            // stars. Bullets are spent on a hit except against steel pigs, flames are stopped only
            // by scenery, and bombs explode on whatever they touch. A pig whose health reaches
            // zero pays its value to this player and may drop a power-up.
            foreach (Bullet bul in player.bullets)
            {

                foreach (Scenery s in collidableBackground)
                {
                    // Scenery stops the bullet and spends it.
                    if (bul.active && s.checkCollision(bul))
                    {
                        bul.active = false;
                        Explosion e = new Explosion(explosionTexture, bul.center(),0.3f);
                        explosions.Add(e);
                    }
                }

                //collision for bullets reflected by steel pigs.
                if (bul.active && bul.reflected && bul.checkCollision(player))
                {
                    // A bullet sent back by a steel pig can hit the player who fired it.
                    player.applyDamage(bul.damage);
                    applyRumble(player, 0.1f, 0.0f, 500);//apply rumbler or something for q seconds for n left and m right on p
                    bul.active = false;
                    Explosion e = new Explosion(explosionTexture, bul.center(), 0.3f);
                    explosions.Add(e);
                }
                //end collision for reflected bullets

                foreach (Pig p in this.pigs)
                {
                    // Checks bul.active, so a bullet spent on scenery above cannot also hit a pig.
                    if (bul.active && p.active && p.checkCollision(bul))
                    {
                        if (p.ID.Equals("steel"))//normal pigs are removed after an explosion, steel pigs must be damaged
                        {
                            // Steel pigs take no damage from bullets; the bullet bounces back and
                            // the pig is pushed.
                            bul.Reflect();
                            p.pushBack();
                        }
                        else
                        {
                            p.health -= bul.damage;
                            bul.active = false;
                            // pigsHit counts every bullet that lands on a non-steel pig, including
                            // ones that do not kill it.
                            player.pigsHit++;
                            if (p.health <= 0)
                            {//if the pig was destroyed
                                player.score += p.value;
                                p.active = false;
                                // Next(1, POWERUP_CHANCE) returns 1 with odds of 1 in 24 at the
                                // default setting.
                                if (rand.Next(1, POWERUP_CHANCE) == 1)
                                {
                                    PowerUp newDrop = new PowerUp(p.center(),content, time);
                                    powerups.Add(newDrop);
                                }
                            }
                        }
                    }
                }//endfor each

                //corn bullets become inactive when hit by player bullets
                foreach (Corn corn in cornBullets)
                {

                    // Shooting a corn destroys both objects and adds the corn's value to the
                    // score.
                    if (bul.active && corn.active && corn.checkCollision(bul))
                    {
                        corn.active = false;
                        bul.active = false;
                        player.score = player.score + corn.value;
                    }
                }

                //ninja bullets become inactive when hit by player bullets
                foreach (Star star in ninjaStars)
                {

                    if (bul.active && star.active && star.checkCollision(bul))
                    {
                        star.active = false;
                        bul.active = false;                        
                        player.score = player.score + star.value;
                    }
                }
            }//end foreach

            foreach (Flame flame in player.flames)
            {
                foreach (Scenery s in collidableBackground)
                {
                    // Scenery puts out a flame.
                    if (flame.active && flame.checkCollision(s))
                    {
                        flame.active = false;
                    }
                }
                foreach (Pig p in this.pigs)
                {
                    if (flame.active && p.active && p.checkCollision(flame))
                    {

                        // Steel pigs ignore flames.
                        if (p.ID.Equals("steel")) { }
                        else
                        {
                            if (p.ID.Equals("suicide"))//they blow up when something hits them so that they burn
                            {
                                // Suicide pigs take four times the flame damage.
                                p.health -= flame.damage * 4;
                            }
                            else
                            {
                                p.health -= flame.damage;
                            }

                            // A flame counts towards pigsHit only the first time it burns each
                            // pig, since hitByFlame stays set on that pig.
                            if (!p.hitByFlame)
                            {
                                p.hitByFlame = true;
                                player.pigsHit++;
                            }
                            if (p.health <= 0)
                            {//if the pig was destroyed
                                player.score += p.value;
                                p.active = false;
                                if (rand.Next(1, POWERUP_CHANCE) == 1)
                                {
                                    PowerUp newDrop = new PowerUp(p.center(), content, time);
                                    powerups.Add(newDrop);
                                }
                            }
                        }
                    }
                }

                //corn bullets become inactive when hit by player bullets
                foreach (Corn corn in cornBullets)
                {

                    // Flames destroy corn without being spent.
                    if (flame.active && corn.active && corn.checkCollision(flame))
                    {
                        corn.active = false;
                        player.score = player.score + corn.value;
                    }
                }

                //ninja bullets become inactive when hit by player bullets
                foreach (Star star in ninjaStars)
                {

                    if (flame.active && star.active && star.checkCollision(flame))
                    {
                        star.active = false;
                        player.score = player.score + star.value;
                    }
                }

            }//end foreach

            //check for bomb collisions
            foreach (Bomb bomb in player.bombs)
            {
                // Touching scenery sets the bomb off through the player.
                foreach (Scenery s in collidableBackground)
                {
                    if (bomb.active && bomb.checkCollision(s))
                    {
                        player.ExplodeBomb(bomb);
                    }
                }
                foreach (Pig p in this.pigs)
                {
                    if (bomb.active && p.active && p.checkCollision(bomb))
                    {

                        // The bomb is set off before the damage, and the damage uses the bomb's
                        // damage value; steel pigs still set it off but take none.
                        player.ExplodeBomb(bomb);
                        if (p.ID.Equals("steel")) { }
                        else
                        {
                            if (p.ID.Equals("suicide"))//they blow up when something hits them so that they burn
                            {
                                // Suicide pigs take four times the bomb damage, as with flames.
                                p.health -= bomb.damage * 4;
                            }
                            else
                            {
                                p.health -= bomb.damage;
                            }

                            if (p.health <= 0)
                            {//if the pig was destroyed
                                player.score += p.value;
                                p.active = false;
                                if (rand.Next(1, POWERUP_CHANCE) == 1)
                                {
                                    PowerUp newDrop = new PowerUp(p.center(), content, time);
                                    powerups.Add(newDrop);
                                }
                            }
                        }
                    }
                }

                //corn bullets become inactive when hit by player bullets
                foreach (Corn corn in cornBullets)
                {

                    // Corn and stars also set a bomb off and are destroyed, adding their value to
                    // the score.
                    if (bomb.active && corn.active && corn.checkCollision(bomb))
                    {
                        player.ExplodeBomb(bomb);
                        corn.active = false;
                        player.score = player.score + corn.value;
                    }
                }

                //ninja bullets become inactive when hit by player bullets
                foreach (Star star in ninjaStars)
                {

                    if (bomb.active && star.active && star.checkCollision(bomb))
                    {
                        player.ExplodeBomb(bomb);
                        star.active = false;
                        player.score = player.score + star.value;
                    }
                }

            }//end foreach
        }
        //***************removing and adding stuff to the lists*************
        private void applyPowerUp(Player player, PowerUp p)
        {
            // Deactivated first so the overlap test in playerCollisions cannot apply it again
            // before removal.
            p.active = false;
            if (p.name.Equals("bacon"))
            {
                // Health gains no cap here, so bacon can raise it above the 100 set on respawn.
                player.health += 10;
            }
            else if (p.name.Equals("tri"))
            {
                // Each weapon power-up sets a fire mode and a minimum time between shots;
                // destroyPlayer restores mode 0 and 0.15 seconds on respawn.
                player.fireMode = 1;
                player.minShootTime = TimeSpan.FromSeconds(.22f);
            }
            else if (p.name.Equals("bomb"))
            {
                player.fireMode = 2;
                player.minShootTime = TimeSpan.FromSeconds(.5);
            }
            else if (p.name.Equals("flame"))
            {
                player.fireMode = 3;
                player.minShootTime = TimeSpan.FromSeconds(.03f);
            }
        }
        /// <summary>
        /// Creates a slop only once more than minSlopTime has passed since the player's last one,
        /// so callers may call it every update while a control is held.
        /// </summary>
        public void addSlop(Player currentPlayer, GameTime gameTime)
        {
            // prevSlopTime is updated only when a slop is actually fired, so the cooldown runs
            // from the last shot.
            if (gameTime.TotalGameTime - currentPlayer.prevSlopTime > currentPlayer.minSlopTime)//cool down before firing
            {
                currentPlayer.prevSlopTime = gameTime.TotalGameTime;
                Slop slop = new Slop();
                // set the Position based on this players current position
                Vector2 bottomMiddle = new Vector2(currentPlayer.position.X + currentPlayer.Width / 4, (currentPlayer.Height / 2) + currentPlayer.position.Y);
                // The slop heads toward where the player's aimer is at the moment of firing.
                Vector2 targetPosition = new Vector2(currentPlayer.aimer.Position.X, currentPlayer.aimer.Position.Y);
                slop.Initialize(slopTexture, bottomMiddle, targetPosition);
                slops.Add(slop);
            }
        }//method add Slop

        /// <summary>
        /// Draws the black bar, health per player, the team score summed over all players, lives
        /// and escaped count. Health is shown as an int, and dead players' health is left out in
        /// multiplayer.
        /// </summary>
        public void drawStats(SpriteBatch spriteBatch)
        {
            int score = 0;
            foreach(Player p in players)
            {
                score += p.score;
            }
            // The black strip is drawn first so the text and hearts land on top of it.
            spriteBatch.Draw(ScoreArea, new Vector2(0,0) , Color.White);
            // Only single-player shows accuracy; multiplayer uses that space for the player health
            // labels.
            if (settings.numberOfPlayers == 1)
            {
                spriteBatch.DrawString(scoreFont, "Health:", new Vector2(5, 4), Color.White);
                spriteBatch.DrawString(scoreFont, ((int)players[0].health).ToString(), new Vector2(85, 4), Color.LawnGreen);
                spriteBatch.DrawString(scoreFont, "Accuracy:", new Vector2(175, 4), Color.White);
                spriteBatch.DrawString(scoreFont, players[0].accuracy + "%", new Vector2(275, 4), Color.LawnGreen);
            }
            if (settings.numberOfPlayers > 1)
            {
                spriteBatch.DrawString(scoreFont, "Health:", new Vector2(5, 4), Color.White);
                if (players[0].alive)
                {
                    spriteBatch.DrawString(scoreFont, " P1:", new Vector2(85, 4), Color.White);
                    spriteBatch.DrawString(scoreFont, ((int)players[0].health).ToString(), new Vector2(120, 4), Color.LawnGreen);
                }
                if (players[1].alive)
                {
                    spriteBatch.DrawString(scoreFont, "P2:", new Vector2(175, 4), Color.White);
                    spriteBatch.DrawString(scoreFont, ((int)players[1].health).ToString(), new Vector2(210, 4), Color.LawnGreen);
                }
            }
            if (settings.numberOfPlayers > 2 && players[2].alive)
            {
                spriteBatch.DrawString(scoreFont, "P3:", new Vector2(255, 4), Color.White);
                spriteBatch.DrawString(scoreFont, ((int)players[2].health).ToString(), new Vector2(290, 4), Color.LawnGreen);
            }
            if (settings.numberOfPlayers > 3 && players[3].alive)
            {
                spriteBatch.DrawString(scoreFont, "P4:", new Vector2(345, 4), Color.White);
                spriteBatch.DrawString(scoreFont, ((int)players[3].health).ToString(), new Vector2(380, 4), Color.LawnGreen);
            }
            if (settings.numberOfPlayers > 4 && players[4].alive)
            {
                spriteBatch.DrawString(scoreFont, "P5:", new Vector2(425, 4), Color.White);
                spriteBatch.DrawString(scoreFont, ((int)players[4].health).ToString(), new Vector2(460, 4), Color.LawnGreen);
            }
            spriteBatch.DrawString(scoreFont, "Score: ", new Vector2(520, 4), Color.White);
            spriteBatch.DrawString(scoreFont, score.ToString(), new Vector2(600, 4), Color.LawnGreen);
            spriteBatch.DrawString(scoreFont, "Lives:", new Vector2(viewport.Width - 350, 4), Color.White);
            // Below 4 lives one heart is drawn per life, 40 pixels apart; on a 1280 pixel wide
            // viewport, 3 lives put hearts at X = 1010, 1050 and 1090. From 4 lives up, one heart
            // and the number are drawn instead.
            if (lives < 4)
            {
                for (int i = 1; i <= lives; i++)
                {
                    int space = 40;
                    spriteBatch.Draw(heartTexture, new Vector2((viewport.Width - 310) + (space * i), 4), Color.White);
                }
            }
            else
            {
                //write image * #ofLives
                spriteBatch.Draw(heartTexture, new Vector2(viewport.Width - 270, 4), Color.White);
                spriteBatch.DrawString(scoreFont, lives.ToString(), new Vector2(viewport.Width - 240, 5), Color.LawnGreen);
            }
            //write number escaped
            spriteBatch.DrawString(scoreFont, "Escaped:", new Vector2(viewport.Width - 150, 4), Color.White);
            spriteBatch.DrawString(scoreFont, escaped.ToString(), new Vector2(viewport.Width - 50, 4), Color.LawnGreen);
        }


        /// <summary>
        /// Calls Begin on the sprite batch but not End, so the caller must end the batch after this
        /// returns. Draw order sets layering, later on top: background, corn, stars, player
        /// bullets, collidable scenery, slops, pigs, power-ups, explosions, players and finally the
        /// stats bar.
        /// </summary>
        public void commonDraw(GameTime gameTime)
        {
            
            spriteBatch.Begin(SpriteSortMode.Immediate,BlendState.NonPremultiplied);
            //draw all the stuff
            foreach (Scenery s in background)
            {
                s.Draw(spriteBatch);

            }
            foreach (Corn c in cornBullets)
            {
                c.Draw(spriteBatch);

            }
            foreach (Star p in ninjaStars)
            {
                p.Draw(spriteBatch);

            }
            foreach (Player p in players)
            {
                p.drawBullets(spriteBatch);
            }


            foreach (Scenery s in collidableBackground)
            {
                s.Draw(spriteBatch);

            }

            foreach (Slop slop in slops)
            {
                slop.Draw(spriteBatch);
            }
            foreach (Pig p in this.pigs)
            {
                p.Draw(spriteBatch);
            }
            foreach (PowerUp p in powerups)
            {
                p.Draw(spriteBatch);
            }
            foreach (Explosion e in explosions)
            {
                e.Draw(spriteBatch);
            }

            foreach (Player p in players)
            {
                p.Draw(spriteBatch);
            }
            drawStats(spriteBatch);
        }
        #region MISC Functions
        public Player getLowestPlayer()
        {
            // Player 1 is the starting choice and is returned when no living player has lower
            // health, even if player 1 is dead; ties keep the earlier player.
            Player low = players[0];
            foreach (Player p in players)
            {
                if (p.health < low.health && p.alive)
                {
                    low = p;
                }
            }
            return low;
        }

        public void addBasic(float x, float y)
        {
            // X is an offset past the right edge and Y is absolute; with a 1280 pixel wide
            // viewport, addBasic(50, 200) places the pig at (1330, 200).
            Basic_Pig basicPig = new Basic_Pig(basicPigTexture, new Vector2(viewport.Width + x, y), settings.numberOfPlayers);
            this.pigs.Add(basicPig);            
        }
        public void addSuicide(float x, float y)
        {
            SuicidePig suicidePig = new SuicidePig(suicidePigTexture, new Vector2(viewport.Width + x, y), settings.numberOfPlayers);
            this.pigs.Add(suicidePig);
        }
        public void addBunny(float x, float y)
        {
            Bunny_Pig BunnyPig = new Bunny_Pig(bunnyPigTexture, new Vector2(viewport.Width + x, y), settings.numberOfPlayers);
            this.pigs.Add(BunnyPig);
        }
        public void addDrunk(float x, float y)
        {
            Drunk_Pig DrunkPig = new Drunk_Pig(drunkPigTexture, new Vector2(viewport.Width + x, y), settings.numberOfPlayers);
            this.pigs.Add(DrunkPig);
        }
        public void addLeader(float x, float y)
        {
            // Only one leader pig at a time. leaderPigPresent is cleared in removeInActive when
            // the leader is removed, killed or escaped.
            if (!leaderPigPresent)
            {
                Leader_Pig leader = new Leader_Pig(leaderPigTexture, new Vector2(viewport.Width + x, y), settings.numberOfPlayers);
                this.pigs.Add(leader);
                leaderPigPresent = true;
            }
        }
        public void addMagic(float x, float y)
        {
            Magic_Pig magicPig = new Magic_Pig(magicPigTexture, new Vector2(viewport.Width + x, y), settings.numberOfPlayers);
            this.pigs.Add(magicPig);
        }
        public void addNinja(float x, float y)
        {
            Ninja_Pig ninjaPig = new Ninja_Pig(ninjaPigTexture, new Vector2(viewport.Width + x, y), settings.numberOfPlayers);
            this.pigs.Add(ninjaPig);
        }

        public void addSteel(float x, float y)
        {
            // Only one steel pig at a time; removeInActive clears the flag when it is removed.
            // Unlike the other pigs, the steel pig is built without the player count.
            if (!steelPigPresent)
            {
                SteelPig steel = new SteelPig(steelPigTexture, new Vector2(viewport.Width + x, y));
                steelPigPresent = true;
                this.pigs.Add(steel);
            }
        }
        #endregion

        /// <summary>
        /// Handles a player whose health has reached zero. While shared lives remain, it spends one
        /// and respawns the player at (100, 100) with 100 health, the basic weapon and a 3 second
        /// flashing period in which pig and scenery contact is ignored. With no lives left the
        /// player is marked not alive and stays out.
        /// </summary>
        public void destroyPlayer(Player player, GameTime gameTime)
        {
            if (player.health <= 0 && lives > 0)
            {
                // Full health and the basic fire mode come back on every respawn, so weapon
                // power-ups are lost on death.
                player.health = 100;
                player.fireMode = 0;
                //play death player sound
                applyRumble(player, 1.0f, 1.0f, 1000);//apply rumbler or something for q seconds for n left and m right on p
                playSound(explosionSound);
                Explosion explosion = new Explosion(explosionTexture, player.center(), 2.0f);
                this.explosions.Add(explosion);
                // The lives pool is shared, so one player's deaths use up lives for everyone.
                lives--;
                player.reset = true;
                player.resetTimer = gameTime.TotalGameTime;
                player.active = false;
                // Respawn always happens at (100, 100), whatever the player's start position was.
                player.position = new Vector2(100, 100);
                player.minShootTime = TimeSpan.FromSeconds(0.15f);

            }
            else if (player.health <= 0)
            {//if the palyer is out of lives then remove it from play permintantly
                playSound(explosionSound);
                Explosion explosion = new Explosion(explosionTexture, player.center(), 2.0f);
                this.explosions.Add(explosion);
                player.reset = true;
                player.resetTimer = gameTime.TotalGameTime;
                player.active = false;
                // alive false takes this player out of collision checks and out of the
                // allPlayersDead test.
                player.alive = false;
                // The game ends from commonUpdate once every player is dead, so one end screen is
                // added, not two in the same frame.
            }
        }
    }
}
