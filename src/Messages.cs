/*
 * While the game is in Intro, Update advances a millisecond timer and picks the story line for the
 * current 6000 ms slot, and Draw writes that line in textColor. Fades are driven per Update, not
 * per millisecond: Fadein and Transition step their lerp fractions by 0.01 on each call, so one
 * fade takes about 100 Updates. Update and the two fade helpers share the fractions and
 * transComplete, and Update clears them between slots.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace EasterBunneh
{
    /// <summary>
    /// Shows the opening story while in Intro, one line per 6000 ms slot, fading from each line
    /// to the next.
    /// </summary>
    public class Messages : DrawableGameComponent
    {
        SpriteBatch spriteBatch;
        SpriteFont font;
        Game1 gm;
        /// <summary>
        /// Counts milliseconds spent in Intro. It is never reset, so the story resumes where it
        /// stopped if Intro is entered again.
        /// </summary>
        int timer = 0;
        /// <summary>
        /// Set once Transition has faded out and back in; after that, each Transition call leaves
        /// textColor as it is.
        /// </summary>
        bool transComplete = false;
        /// <summary>
        /// Fade-out and fade-in progress runs from 0 to just over 1. The story line is swapped once
        /// lerperout passes 1, when the text is fully transparent.
        /// </summary>
        float lerperout = 0;
        float lerperin = 0;
        string storyLine = "";
        /// <summary>
        /// Starts transparent, so nothing shows until Fadein begins raising it.
        /// </summary>
        Color textColor = Color.Transparent;

        public Messages(Game1 game)
            : base(game)
        {
            gm = game;
        }

        protected override void LoadContent()
        {
            font = gm.Content.Load<SpriteFont>("mainFont");
            base.LoadContent();
        }

        public override void Update(GameTime gameTime)
        {
            // Draw uses this batch, so an Update must run before the first Intro Draw.
            if (spriteBatch == null)
            {
                spriteBatch = gm.SpriteBatch;
            }

            if (gm.currentGameState == Game1.GameState.Intro)
            {
                timer += gameTime.ElapsedGameTime.Milliseconds;
                
                // Once timer passes 36001 ms no branch runs, so the last line stays drawn in its
                // final color.
                if (timer < 6000)
                {
                    storyLine = "In the dim ages of the world...";
                    Fadein();
                }
                else if (timer < 6001)
                {
                    // Runs only on an Update where timer equals exactly 6000. It clears the fade
                    // state so the next slot begins with a full fade-out.
                    transComplete = false; lerperin = 0; lerperout = 0;
                }
                else if (timer < 12000)
                {
                    Transition();
                    // Checked after Transition, so the new line is set on the same Update in which
                    // lerperout first exceeds 1, while the text is invisible.
                    if (lerperout > 1)
                    { storyLine = "When the seas were young and the mountains but tiny bumps on the face of the Earth..."; }
                }
                else if (timer < 12001)
                { transComplete = false; lerperin = 0; lerperout = 0; }
                else if (timer < 18000)
                {
                    Transition();
                    if (lerperout > 1)
                    { storyLine = "A single creature traversed the vastness of the land, hiding terrible objects for those yet to come."; }
                }
                else if (timer < 18001)
                { transComplete = false; lerperin = 0; lerperout = 0; }
                else if (timer < 24000)
                {
                    Transition();
                    if (lerperout > 1)
                    { storyLine = "Large and small, tucked away under bush and shrub,"; }
                }
                else if (timer < 24001)
                { transComplete = false; lerperin = 0; lerperout = 0; }
                else if (timer < 30000)
                {
                    Transition();
                    if (lerperout > 1)
                    { storyLine = "waiting for some unlucky soul to uncover their existence..."; }
                }
                else if (timer < 30001)
                { transComplete = false; lerperin = 0; lerperout = 0; }
                else if (timer < 36000)
                {
                    Transition();
                    if (lerperout > 1)
                    { storyLine = "But first he had to make them pretty."; }
                }
                else if (timer < 36001)
                { transComplete = false; lerperin = 0; lerperout = 0; }
            }
            base.Update(gameTime);
        }

        private bool Transition()
        {
            // Zeroing lerperout here also stops the line-swap test in Update from firing again.
            if (transComplete) { lerperin = 0; lerperout = 0; return true; }
            if (lerperout <= 1)
            {
                textColor = Color.Lerp(Color.White, Color.Transparent, lerperout);
                lerperout += 0.01f;
                return false;
            }
            else if (lerperin <= 1)
            {
                // For example, at lerperin 0.5 the text is half-way between transparent and white.
                textColor = Color.Lerp(Color.Transparent, Color.White, lerperin);
                lerperin += 0.01f;
                return false;
            }
            else
            {
                transComplete = true; 
                return true;
            }
        }
        /// <summary>
        /// Only fades in, for the first line, which has nothing to fade out from.
        /// </summary>
        private bool Fadein()
        {
            if (lerperin <= 1)
            {
                textColor = Color.Lerp(Color.Transparent, Color.White, lerperin);
                lerperin += 0.01f;
                return false;
            }
            return true;
        }

        public override void Draw(GameTime gameTime)
        {
            if (gm.currentGameState == Game1.GameState.Intro)
                {
                    spriteBatch.Begin();
                    // Uses a fixed screen position, and long lines are not wrapped.
                    spriteBatch.DrawString(font, storyLine, new Vector2(180, 320), textColor);
                    spriteBatch.End();
                }
            base.Draw(gameTime);
        }
    }
}
