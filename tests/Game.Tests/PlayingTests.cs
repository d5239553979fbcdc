using System.Collections.Generic;
using EasterBunneh;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Game.Tests
{
    /// <summary>The jobs of the Playing screen, each through the real game with the controller stand-in.</summary>
    public class PlayingTests
    {
        [Fact]
        public void PadClaimsControlMovesCursorAndPausesWhenItGoes()
        {
            GameScript s = new GameScript();
            Point start = Point.Zero, stick = Point.Zero, keys = Point.Zero, paused = Point.Zero;
            bool pausedMessage = false;
            s.Run(Script);

            IEnumerable<int> Script(GameScript g)
            {
                foreach (int w in g.StartPlaying()) yield return w;
                foreach (int w in g.TakeShot()) yield return w;
                start = g.FindHand();
                g.Pad.SetLeftStick(new Vector2(1, 0));
                yield return 20;
                g.Pad.SetLeftStick(Vector2.Zero);
                foreach (int w in g.TakeShot()) yield return w;
                stick = g.FindHand();
                GameScript.Key(GameScript.KeyLeft, true);
                yield return 20;
                GameScript.Key(GameScript.KeyLeft, false);
                foreach (int w in g.TakeShot()) yield return w;
                keys = g.FindHand();
                g.Pad.Detach();
                yield return 10;
                GameScript.Key(GameScript.KeyLeft, true);
                yield return 20;
                GameScript.Key(GameScript.KeyLeft, false);
                foreach (int w in g.TakeShot()) yield return w;
                paused = g.FindHand();
                pausedMessage = g.MessageReaches(300);
            }

            Assert.True(s.Finished);
            Assert.Equal(start.Y, stick.Y);
            Assert.True(stick.X > start.X + 40);
            Assert.True(keys.X < stick.X - 40);
            Assert.Equal(keys, paused);
            Assert.True(pausedMessage);
        }
    }
}
