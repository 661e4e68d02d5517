using System;
using Microsoft.Xna.Framework;

namespace pigs
{
    /// <summary>
    /// A screen is a single layer that has update and draw logic, and which
    /// can be combined with other layers to build up a complex menu system.
    /// The ScreenManager keeps a stack of them and tells each one whether it
    /// has focus and whether it is covered by another screen.
    /// </summary>
    public abstract class GameScreen
    {
        bool otherScreenHasFocus;

        /// <summary>
        /// Normally when one screen is brought up over the top of another,
        /// the first screen will transition off to make room for the new
        /// one. This property indicates whether the screen is only a small
        /// popup, in which case screens underneath it do not need to bother
        /// transitioning off.
        /// </summary>
        public bool IsPopup { get; protected set; }

        /// <summary>
        /// How long the screen takes to transition on when it is activated.
        /// </summary>
        public TimeSpan TransitionOnTime { get; protected set; }

        /// <summary>
        /// How long the screen takes to transition off when it is deactivated.
        /// </summary>
        public TimeSpan TransitionOffTime { get; protected set; }

        /// <summary>
        /// Position of the screen transition, ranging from zero (fully active,
        /// no transition) to one (transitioned fully off to nothing).
        /// </summary>
        public float TransitionPosition { get; protected set; } = 1;

        /// <summary>
        /// The alpha of the screen transition, ranging from 1 (fully active,
        /// no transition) to 0 (transitioned fully off to nothing).
        /// </summary>
        public float TransitionAlpha
        {
            get { return 1f - TransitionPosition; }
        }

        /// <summary>
        /// The current transition state.
        /// </summary>
        public ScreenState ScreenState { get; protected set; } = ScreenState.TransitionOn;

        /// <summary>
        /// True while the screen is going away for good: it transitions off and
        /// is then removed by the ScreenManager.
        /// </summary>
        public bool IsExiting { get; protected internal set; }

        /// <summary>
        /// Whether this screen is active and can respond to user input: it is
        /// transitioning on or active, and no other screen has the focus.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return !otherScreenHasFocus &&
                       (ScreenState == ScreenState.TransitionOn ||
                        ScreenState == ScreenState.Active);
            }
        }

        /// <summary>
        /// The manager that this screen belongs to.
        /// </summary>
        public ScreenManager ScreenManager { get; internal set; }

        /// <summary>
        /// The player controlling this screen, or null if it accepts input
        /// from any player.
        /// </summary>
        public PlayerIndex? ControllingPlayer { get; internal set; }

        /// <summary>
        /// Load graphics content for the screen.
        /// </summary>
        public virtual void LoadContent() { }

        /// <summary>
        /// Unload content for the screen.
        /// </summary>
        public virtual void UnloadContent() { }

        /// <summary>
        /// Runs every frame whatever the screen's state, so it can advance its
        /// transition. Unlike HandleInput, it is called for covered and exiting
        /// screens too.
        /// </summary>
        public virtual void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            this.otherScreenHasFocus = otherScreenHasFocus;

            if (IsExiting)
            {
                // The screen is going away to die, so it transitions off and is
                // removed once the transition finishes.
                ScreenState = ScreenState.TransitionOff;

                if (!UpdateTransition(gameTime, TransitionOffTime, 1))
                    ScreenManager.RemoveScreen(this);
            }
            else if (coveredByOtherScreen)
            {
                // Covered by another screen: transition off, then stay hidden.
                if (UpdateTransition(gameTime, TransitionOffTime, 1))
                    ScreenState = ScreenState.TransitionOff;
                else
                    ScreenState = ScreenState.Hidden;
            }
            else
            {
                // Otherwise the screen transitions on and becomes active.
                if (UpdateTransition(gameTime, TransitionOnTime, -1))
                    ScreenState = ScreenState.TransitionOn;
                else
                    ScreenState = ScreenState.Active;
            }
        }

        /// <summary>
        /// Moves the transition position by the elapsed share of the given time.
        /// Returns false once it has reached the end (0 or 1).
        /// </summary>
        bool UpdateTransition(GameTime gameTime, TimeSpan time, int direction)
        {
            // A zero time means the transition is instant.
            float transitionDelta;

            if (time == TimeSpan.Zero)
                transitionDelta = 1;
            else
                transitionDelta = (float)(gameTime.ElapsedGameTime.TotalMilliseconds /
                                          time.TotalMilliseconds);

            TransitionPosition += transitionDelta * direction;

            if (((direction < 0) && (TransitionPosition <= 0)) ||
                ((direction > 0) && (TransitionPosition >= 1)))
            {
                TransitionPosition = MathHelper.Clamp(TransitionPosition, 0, 1);
                return false;
            }

            // Otherwise we are still busy transitioning.
            return true;
        }

        /// <summary>
        /// Allows the screen to handle user input. Only called when the screen
        /// is active, and only for the top screen that has the focus.
        /// </summary>
        public virtual void HandleInput(InputState input) { }

        /// <summary>
        /// Called when the screen should draw itself.
        /// </summary>
        public virtual void Draw(GameTime gameTime) { }

        /// <summary>
        /// Tells the screen to go away. Unlike ScreenManager.RemoveScreen, which
        /// instantly kills the screen, this lets it transition off first.
        /// </summary>
        public void ExitScreen()
        {
            // A screen with no transition off time is removed at once.
            if (TransitionOffTime == TimeSpan.Zero)
                ScreenManager.RemoveScreen(this);
            else
                IsExiting = true;
        }
    }
}
