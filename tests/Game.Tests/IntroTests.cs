/*
 * Checks through the real game that one A press moves from the logo to the Intro state. It then
 * checks that a story line shows white pixels in a left band early, and reaches the band from x
 * 700 rightward only after 440 more frames.
 */
using System.Collections.Generic;
using EasterBunneh;
using Microsoft.Xna.Framework;
using Xunit;

namespace Game.Tests
{
    public class IntroTests
    {
        [Fact]
        public void StoryLinesShowDuringIntro()
        {
            GameScript s = new GameScript();
            Rectangle firstLine = new Rectangle(180, 320, 500, 35), lineEnd = new Rectangle(700, 320, 580, 35);
            int firstText = 0, firstPastEnd = -1, laterPastEnd = 0;
            s.Run(Script);

            IEnumerable<int> Script(GameScript g)
            {
                foreach (int w in g.Tap(Microsoft.Xna.Framework.Input.Buttons.A)) yield return w;
                Assert.Equal(Game1.GameState.Intro, g.Game.currentGameState);
                yield return 130;
                foreach (int w in g.TakeShot()) yield return w;
                firstText = g.Count(firstLine, IsWhite);
                firstPastEnd = g.Count(lineEnd, IsWhite);
                yield return 440;
                foreach (int w in g.TakeShot()) yield return w;
                laterPastEnd = g.Count(lineEnd, IsWhite);
            }

            Assert.True(firstText > 50);
            // The shot 130 frames after the press must still have nothing white from x 700 to the
            // right edge.
            Assert.Equal(0, firstPastEnd);
            Assert.True(laterPastEnd > 50);
        }

        static bool IsWhite(Color c) { return c.R > 200 && c.G > 200 && c.B > 200; }
    }
}
