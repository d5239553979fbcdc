using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using EasterBunneh;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Drives a real Game1 through its own loop: the script's steps run in its Update, each step
    /// waiting the frames it yields, and the game exits when they end. Draw, which Game1 calls at
    /// the end of its own, reads the screen when a step asks for it.
    /// </summary>
    class GameScript : DrawableGameComponent
    {
        public const int KeyA = 'a', KeyL = 'l', KeyP = 'p', KeyR = 'r', KeyX = 'x', KeyY = 'y', KeyEscape = 27;
        public const int KeyRight = 0x4000004F, KeyLeft = 0x40000050;
        public static readonly Color Hand = new Color(255, 136, 0);
        public static readonly Color Background = new Color(0x8f, 0xc8, 0xe8);
        public static readonly Color Red = new Color(255, 61, 61);

        [DllImport("libSDL2-2.0.so.0")]
        static extern int SDL_PushEvent(byte[] sdlEvent);

        public new readonly Game1 Game;
        public VirtualGamePad Pad;
        public Color[] Shot;
        public bool Finished;
        readonly bool attachPad;
        IEnumerator<int> steps;
        int wait;
        bool shotWanted;

        public GameScript(bool attachPad = true)
            : this(new Game1(), attachPad)
        {
        }

        public GameScript(Game1 game, bool attachPad = true)
            : base(game)
        {
            Game = game;
            this.attachPad = attachPad;
            DrawOrder = int.MaxValue;
            UpdateOrder = int.MaxValue;
            game.Components.Add(this);
        }

        /// <summary>Runs the game until the script ends (Finished) or the game exits by itself.</summary>
        public void Run(Func<GameScript, IEnumerable<int>> script)
        {
            steps = script(this).GetEnumerator();
            Game.Run();
        }

        public override void Update(GameTime gameTime)
        {
            if (Pad == null && attachPad) { Pad = VirtualGamePad.Attach(); }
            if (wait > 0) { wait--; return; }
            if (steps.MoveNext()) { wait = steps.Current; }
            else if (!Finished) { Finished = true; Game.Exit(); }
        }

        public override void Draw(GameTime gameTime)
        {
            if (shotWanted)
            {
                Color[] data = new Color[1280 * 720];
                GraphicsDevice.GetBackBufferData(data);
                Shot = data;
                shotWanted = false;
            }
        }

        /// <summary>Points the storage stand-in at a new empty folder, which it returns.</summary>
        public static string FreshDataFolder()
        {
            string folder = System.IO.Directory.CreateTempSubdirectory("eggs").FullName;
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
            return folder;
        }

        public Color Pixel(int x, int y) { return Shot[y * 1280 + x]; }

        public IEnumerable<int> TakeShot()
        {
            Shot = null;
            shotWanted = true;
            for (int i = 0; Shot == null; i++)
            {
                Assert.True(i < 300, "the game drew no components");
                yield return 1;
            }
        }

        public IEnumerable<int> Until(Func<bool> done, int frames = 1200)
        {
            for (int i = 0; !done(); i++)
            {
                Assert.True(i < frames, "timed out waiting");
                yield return 1;
            }
        }

        public static void Key(int code, bool down)
        {
            byte[] e = new byte[56];
            BitConverter.GetBytes(down ? 0x300 : 0x301).CopyTo(e, 0);
            e[12] = (byte)(down ? 1 : 0);
            BitConverter.GetBytes(code).CopyTo(e, 20);
            SDL_PushEvent(e);
        }

        /// <summary>Holds a key down long enough to be seen, then leaves it up as long.</summary>
        public IEnumerable<int> Tap(int key)
        {
            Key(key, true);
            yield return 10;
            Key(key, false);
            yield return 10;
        }

        public IEnumerable<int> Tap(Buttons button)
        {
            Pad.Press(button);
            yield return 10;
            Pad.Release(button);
            yield return 10;
        }

        /// <summary>Two fresh A presses: past the logo and the intro, and the pad claims control.</summary>
        public IEnumerable<int> StartPlaying()
        {
            foreach (int w in Tap(Buttons.A)) yield return w;
            foreach (int w in Tap(Buttons.A)) yield return w;
            foreach (int w in Until(() => Game.currentGameState == Game1.GameState.Playing)) yield return w;
        }

        public IEnumerable<int> Click(int x, int y)
        {
            foreach (int w in MoveTo(x, y)) yield return w;
            foreach (int w in Tap(Buttons.A)) yield return w;
        }

        /// <summary>Opens the destruction tools from the hammer icon and picks the tool at (x, y).</summary>
        public IEnumerable<int> PickDestroyTool(int x, int y)
        {
            foreach (int w in Click(1130, 400)) yield return w;
            foreach (int w in Click(x, y)) yield return w;
        }

        /// <summary>Fills the egg from the red swatch, then leaves the swatches by a way that crosses no other.</summary>
        public IEnumerable<int> FillEggRed()
        {
            foreach (int w in Click(1050, 195)) yield return w;
            foreach (int w in MoveTo(900, 200)) yield return w;
            foreach (int w in MoveTo(800, 650)) yield return w;
        }

        /// <summary>The top left of the cursor, found by its colour on the last shot.</summary>
        public Point FindHand()
        {
            int i = Array.IndexOf(Shot, Hand);
            Assert.True(i >= 0, "no cursor on screen");
            return new Point(i % 1280, i / 1280);
        }

        /// <summary>Steers the cursor with the left stick until its top left is within 4 px of (x, y).</summary>
        public IEnumerable<int> MoveTo(int x, int y)
        {
            for (int tries = 0; ; tries++)
            {
                Assert.True(tries < 60, "the cursor did not reach its target");
                foreach (int w in TakeShot()) yield return w;
                Point hand = FindHand();
                Vector2 d = new Vector2(x - hand.X, hand.Y - y);
                if (Math.Abs(d.X) <= 4 && Math.Abs(d.Y) <= 4) { yield break; }
                Pad.SetLeftStick(Vector2.Normalize(d));
                yield return (int)MathHelper.Clamp(d.Length() / 8, 1, 40);
                Pad.SetLeftStick(Vector2.Zero);
                yield return 2;
            }
        }

        /// <summary>Pixels of the last shot, in the rectangle, whose colour passes the test.</summary>
        public int Count(Rectangle area, Func<Color, bool> test)
        {
            int n = 0;
            for (int y = area.Top; y < area.Bottom; y++)
                for (int x = area.Left; x < area.Right; x++)
                    if (test(Pixel(x, y))) { n++; }
            return n;
        }

        /// <summary>Whether a status message's black text stands at (70, 90) and reaches past x.</summary>
        public bool MessageReaches(int x)
        {
            return Count(new Rectangle(x, 90, 1270 - x, 30), c => c.R < 40 && c.G < 40 && c.B < 40) > 0;
        }
    }
}
