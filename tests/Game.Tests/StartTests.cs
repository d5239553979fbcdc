/*
 * Steps the game from launch with no pad attached. Two taps of KeyA should move it from Credits
 * through Intro into Playing. The test then samples three screen pixels and checks that holding
 * the Right key leaves the hand where it was.
 */
using System.Collections.Generic;
using EasterBunneh;
using Microsoft.Xna.Framework;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void LogoThenIntroThenPlayingPausedWithoutController()
        {
            // No controller is attached for this run.
            GameScript s = new GameScript(attachPad: false);
            List<Game1.GameState> states = new List<Game1.GameState>();
            Point before = Point.Zero, after = Point.Zero;
            Color egg = Color.Transparent, background = Color.Transparent, palette = Color.Transparent;
            s.Run(Script);

            IEnumerable<int> Script(GameScript g)
            {
                // The first state is read only after the opening 60 has been yielded.
                yield return 60;
                states.Add(g.Game.currentGameState);
                foreach (int w in g.Tap(GameScript.KeyA)) yield return w;
                states.Add(g.Game.currentGameState);
                foreach (int w in g.Tap(GameScript.KeyA)) yield return w;
                states.Add(g.Game.currentGameState);
                foreach (int w in g.TakeShot()) yield return w;
                before = g.FindHand();
                egg = g.Pixel(640, 380);
                background = g.Pixel(20, 700);
                palette = g.Pixel(1200, 570);
                // Key is a static call, so the key is released after 30 and is not left held for
                // later scripts.
                GameScript.Key(GameScript.KeyRight, true);
                yield return 30;
                GameScript.Key(GameScript.KeyRight, false);
                foreach (int w in g.TakeShot()) yield return w;
                after = g.FindHand();
            }

            Assert.True(s.Finished);
            Assert.Equal(new[] { Game1.GameState.Credits, Game1.GameState.Intro, Game1.GameState.Playing }, states);
            Assert.Equal(Color.White, egg);
            Assert.Equal(GameScript.Background, background);
            Assert.Equal(new Color(0xc8, 0xa8, 0x78), palette);
            // Equal positions mean the held Right key did not move the hand.
            Assert.Equal(before, after);
        }
    }
}
