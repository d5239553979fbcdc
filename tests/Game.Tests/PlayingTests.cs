/*
 * Runs each Playing-screen feature through a real Game1 driven by GameScript, with the SDL virtual
 * controller as the pad and pushed SDL key events as the keyboard. Each script steers the cursor
 * to screen coordinates of icons and swatches, presses buttons, and records pixels or game fields
 * into locals; most asserts run after Run returns. Pixels come from the 1280 by 720 back buffer,
 * so every coordinate assumes that size. The pad and Guide are static, so what one test leaves in
 * them reaches the next.
 */
using System.Collections.Generic;
using EasterBunneh;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Game.Tests
{
    /// <summary>The jobs of the Playing screen, each through the real game with the controller stand-in.</summary>
    public class PlayingTests
    {
        /// <summary>
        /// The pad moves the cursor right and the left arrow key moves it left. Once the pad is
        /// detached a message appears and the arrow key no longer moves the cursor, so keys equals
        /// paused.
        /// </summary>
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
                // Full right stick for 20 frames must carry the hand over 40 px right with no
                // change in Y.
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
                // Detaching closes the SDL controller and clears the shared instance, so the next
                // GameScript attaches a new one; g.Pad still refers to the detached object, which
                // the script does not use again.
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

        /// <summary>
        /// Bottom-right strip compared before and after moving to a new egg, to see the egg number
        /// change.
        /// </summary>
        static readonly Rectangle EggNumber = new Rectangle(1000, 600, 270, 35);

        /// <summary>
        /// Strong blue with little red or green; the chosen paint colour (0, 12, 255) passes.
        /// </summary>
        static bool IsBlue(Color c) { return c.B > 150 && c.R < 60 && c.G < 60; }

        /// <summary>
        /// Hovering the red swatch previews red on the egg centre at (640, 380), and A makes red
        /// the chosen colour shown at (1090, 450). Hovering the swatch at (1030, 340) then eases
        /// the egg toward white, and leaving the swatches brings the egg back to red.
        /// </summary>
        [Fact]
        public void BucketPreviewsFillsAndReturnsToTheChosenColour()
        {
            GameScript s = new GameScript();
            Color hovered = Color.White, chosen = Color.White, previewed = Color.White, back = Color.White;
            s.Run(Script);

            IEnumerable<int> Script(GameScript g)
            {
                foreach (int w in g.StartPlaying()) yield return w;
                foreach (int w in g.MoveTo(1050, 195)) yield return w;
                // The assert takes any R of 255 with G under 200, so the preview need not have
                // fully reached red.
                yield return 20;
                foreach (int w in g.TakeShot()) yield return w;
                hovered = g.Pixel(640, 380);
                foreach (int w in g.Tap(Buttons.A)) yield return w;
                foreach (int w in g.TakeShot()) yield return w;
                chosen = g.Pixel(1090, 450);
                // The same route out as FillEggRed, crossing no other swatch whose preview would
                // change the egg.
                foreach (int w in g.MoveTo(900, 200)) yield return w;
                foreach (int w in g.MoveTo(800, 650)) yield return w;
                foreach (int w in g.MoveTo(1030, 340)) yield return w;
                yield return 30;
                foreach (int w in g.TakeShot()) yield return w;
                previewed = g.Pixel(640, 380);
                foreach (int w in g.MoveTo(800, 650)) yield return w;
                yield return 150;
                foreach (int w in g.TakeShot()) yield return w;
                back = g.Pixel(640, 380);
            }

            Assert.True(s.Finished);
            Assert.True(hovered.R == 255 && hovered.G < 200, "previewed red: " + hovered);
            Assert.Equal(GameScript.Red, chosen);
            Assert.True(previewed.G > 150, "eased toward white: " + previewed);
            Assert.Equal(GameScript.Red, back);
        }

        /// <summary>
        /// Blue paint lands on the egg but not past its edge, and a click leaves a dab under the
        /// hand. Y removes that dab, and after B the chosen colour at (1090, 450) reads white.
        /// </summary>
        [Fact]
        public void PaintLaysStrokesOnTheEggOnlyAndUndoes()
        {
            GameScript s = new GameScript();
            Color stroke = Color.White, offEgg = Color.White, dab = Color.White, undone = Color.Black;
            Color paintChosen = Color.White, bucketChosen = Color.Black;
            s.Run(Script);

            // A is held 5 frames before the stick moves, so the stroke starts where the cursor
            // stands, then both are let go.
            IEnumerable<int> Drag(GameScript g)
            {
                g.Pad.Press(Buttons.A);
                yield return 5;
                g.Pad.SetLeftStick(new Vector2(1, 0));
                yield return 15;
                g.Pad.SetLeftStick(Vector2.Zero);
                g.Pad.Release(Buttons.A);
                yield return 10;
            }

            IEnumerable<int> Script(GameScript g)
            {
                foreach (int w in g.StartPlaying()) yield return w;
                foreach (int w in g.Click(1020, 480)) yield return w;
                foreach (int w in g.Click(1020, 280)) yield return w;
                foreach (int w in g.MoveTo(560, 300)) yield return w;
                foreach (int w in Drag(g)) yield return w;
                // The second drag runs right from near the egg's edge; (920, 305) on its path must
                // stay background.
                foreach (int w in g.MoveTo(870, 300)) yield return w;
                foreach (int w in Drag(g)) yield return w;
                foreach (int w in g.Click(620, 450)) yield return w;
                Point at = Point.Zero;
                foreach (int w in g.TakeShot()) yield return w;
                // The dab is read 3 px inside this top left, after the hand has moved to (700,
                // 560) and no longer covers it.
                at = g.FindHand();
                foreach (int w in g.MoveTo(700, 560)) yield return w;
                foreach (int w in g.TakeShot()) yield return w;
                // The hand is drawn at the rounded cursor position, the strokes at its integer
                // part: with the hand's top within 4 px of 300, row 304 is under the first drag.
                stroke = g.Pixel(575, 304);
                offEgg = g.Pixel(920, 305);
                dab = g.Pixel(at.X + 3, at.Y + 3);
                paintChosen = g.Pixel(1090, 450);
                // Y must remove the dab, the latest stroke, leaving the egg's white at that pixel.
                foreach (int w in g.Tap(Buttons.Y)) yield return w;
                foreach (int w in g.TakeShot()) yield return w;
                undone = g.Pixel(at.X + 3, at.Y + 3);
                foreach (int w in g.Tap(Buttons.B)) yield return w;
                foreach (int w in g.TakeShot()) yield return w;
                bucketChosen = g.Pixel(1090, 450);
            }

            Assert.True(s.Finished);
            Assert.True(IsBlue(stroke), "stroke: " + stroke);
            Assert.Equal(GameScript.Background, offEgg);
            Assert.True(IsBlue(dab), "dab: " + dab);
            Assert.Equal(new Color(0, 12, 255), paintChosen);
            Assert.Equal(Color.White, undone);
            Assert.Equal(Color.White, bucketChosen);
        }

        /// <summary>
        /// A sticker clicked onto the egg at (600, 350) must show its green at (570, 400), and Y
        /// must clear that spot to white. After clicking (1010, 320) and pressing B, pressing A at
        /// (600, 200) must leave (580, 250) white. Clicking (1070, 480) must bring back white as
        /// the chosen colour.
        /// </summary>
        [Fact]
        public void StickersArePickedPlacedDroppedAndUndone()
        {
            GameScript s = new GameScript();
            Color green = new Color(0x40, 0xe0, 0x40);
            Color placed = Color.White, dropped = Color.Black, undone = Color.Black, backToBucket = Color.Black;
            s.Run(Script);

            IEnumerable<int> Script(GameScript g)
            {
                foreach (int w in g.StartPlaying()) yield return w;
                foreach (int w in g.Click(1120, 480)) yield return w;
                foreach (int w in g.Click(1110, 235)) yield return w;
                foreach (int w in g.Click(600, 350)) yield return w;
                foreach (int w in g.Click(1010, 320)) yield return w;
                foreach (int w in g.MoveTo(600, 200)) yield return w;
                // B comes before A, and the assert on (580, 250) wants white there, so this A
                // press must place nothing.
                foreach (int w in g.Tap(Buttons.B)) yield return w;
                foreach (int w in g.Tap(Buttons.A)) yield return w;
                foreach (int w in g.MoveTo(700, 560)) yield return w;
                foreach (int w in g.TakeShot()) yield return w;
                placed = g.Pixel(570, 400);
                dropped = g.Pixel(580, 250);
                foreach (int w in g.Tap(Buttons.Y)) yield return w;
                foreach (int w in g.TakeShot()) yield return w;
                undone = g.Pixel(570, 400);
                foreach (int w in g.Click(1070, 480)) yield return w;
                foreach (int w in g.TakeShot()) yield return w;
                backToBucket = g.Pixel(1090, 450);
            }

            Assert.True(s.Finished);
            Assert.Equal(green, placed);
            Assert.Equal(Color.White, dropped);
            Assert.Equal(Color.White, undone);
            Assert.Equal(Color.White, backToBucket);
        }

        /// <summary>
        /// Runs the hammer, chainsaw and laser in turn on a red egg. The hammer smashes it and
        /// leaves it near white. The chainsaw cuts and then shows the store message. The laser
        /// shows the store message without firing.
        /// </summary>
        [Fact]
        public void DestroyToolsRunAndLockedOnesEndInTheStore()
        {
            GameScript s = new GameScript();
            Color before = Color.White, after = Color.Black;
            bool hammerSmashed = false, sawCut = false, sawStore = false, laserFired = false, laserStopped = false;
            bool drawnWhileCharging = false, laserStore = false;
            s.Run(Script);

            IEnumerable<int> Script(GameScript g)
            {
                foreach (int w in g.StartPlaying()) yield return w;
                foreach (int w in g.FillEggRed()) yield return w;
                yield return 120;
                foreach (int w in g.TakeShot()) yield return w;
                before = g.Pixel(640, 380);
                foreach (int w in g.PickDestroyTool(1020, 340)) yield return w;
                Assert.True(g.Game.hammer_active);
                foreach (int w in g.MoveTo(800, 650)) yield return w;
                // The |= keeps a smash seen on any polled frame, so the flag need be true only
                // once, not still true when the hammer goes inactive.
                foreach (int w in g.Until(() => (hammerSmashed |= g.Game.hammer_eggsmashed) && !g.Game.hammer_active)) yield return w;
                yield return 60;
                foreach (int w in g.TakeShot()) yield return w;
                after = g.Pixel(640, 380);

                foreach (int w in g.PickDestroyTool(1120, 450)) yield return w;
                Assert.True(g.Game.chainsaw_active);
                foreach (int w in g.Until(() => (sawCut |= g.Game.chainsaw_eggsmashed) && !g.Game.chainsaw_active)) yield return w;
                foreach (int w in g.TakeShot()) yield return w;
                sawStore = g.MessageReaches(300);

                yield return 200;
                foreach (int w in g.PickDestroyTool(1130, 340)) yield return w;
                Assert.True(g.Game.laser_active);
                // TakeShot returns only after Draw has run, so reading laser_active straight after
                // shows the components were drawn while the laser was still on.
                foreach (int w in g.TakeShot()) yield return w;
                drawnWhileCharging = g.Game.laser_active;
                // Ends on either condition, unlike the waits above; laserFired must stay false, so
                // this returns when the laser goes inactive.
                foreach (int w in g.Until(() => (laserFired |= g.Game.laser_eggsmashed) || !g.Game.laser_active)) yield return w;
                laserStopped = true;
                foreach (int w in g.TakeShot()) yield return w;
                laserStore = g.MessageReaches(300);
            }

            Assert.True(s.Finished);
            Assert.Equal(GameScript.Red, before);
            Assert.True(hammerSmashed);
            Assert.True(after.R >= 230 && after.G >= 230 && after.B >= 230, "blank egg: " + after);
            Assert.True(sawCut && sawStore);
            Assert.True(drawnWhileCharging, "the components are drawn while the laser charges");
            Assert.True(laserStopped && laserStore);
            Assert.False(laserFired);
        }

        /// <summary>
        /// With an empty data folder, the trial game refuses to advance and shows the store. A
        /// second game with SimulateTrialMode false keeps the red egg, moves to a new white egg by
        /// the right trigger, and refuses to advance again from that blank egg.
        /// </summary>
        [Fact]
        public void EggsAdvanceOnlyInTheFullGame()
        {
            GameScript.FreshDataFolder();
            GameScript trial = new GameScript();
            bool quiet = false, store = false;
            int afterNext = -1, afterPrevious = -1;
            trial.Run(Trial);

            IEnumerable<int> Trial(GameScript g)
            {
                foreach (int w in g.StartPlaying()) yield return w;
                yield return 40;
                foreach (int w in g.TakeShot()) yield return w;
                quiet = !g.MessageReaches(300);
                // In trial mode R leaves EggList empty and brings up the store message; L then
                // leaves it holding one egg.
                foreach (int w in g.Tap(GameScript.KeyR)) yield return w;
                afterNext = g.Game.EggList.Count;
                foreach (int w in g.TakeShot()) yield return w;
                store = g.MessageReaches(300);
                foreach (int w in g.Tap(GameScript.KeyL)) yield return w;
                afterPrevious = g.Game.EggList.Count;
            }

            Assert.True(trial.Finished);
            Assert.True(quiet && store);
            Assert.Equal(0, afterNext);
            Assert.Equal(1, afterPrevious);

            // SimulateTrialMode is static, so clearing it here holds for this game's whole run and
            // for any later test in the process.
            GameScript full = new GameScript();
            Guide.SimulateTrialMode = false;
            bool numberChanged = false, quietAgain = false, blankRefused = false;
            Color newEgg = Color.Black;
            int afterBlank = -1;
            full.Run(Full);

            // The right trigger is pulled fully for 10 frames and released for 10; in the full
            // game this moves to the next egg.
            IEnumerable<int> PullRight(GameScript g)
            {
                g.Pad.SetTriggers(0, 1);
                yield return 10;
                g.Pad.SetTriggers(0, 0);
                yield return 10;
            }

            IEnumerable<int> Full(GameScript g)
            {
                foreach (int w in g.StartPlaying()) yield return w;
                foreach (int w in g.FillEggRed()) yield return w;
                yield return 260;
                foreach (int w in g.TakeShot()) yield return w;
                Color[] first = (Color[])g.Shot.Clone();
                foreach (int w in PullRight(g)) yield return w;
                foreach (int w in g.TakeShot()) yield return w;
                numberChanged = !SameIn(first, g.Shot, EggNumber);
                newEgg = g.Pixel(640, 380);
                quietAgain = !g.MessageReaches(300);
                // A second pull from the new, still white egg leaves the list at two eggs and
                // brings up a message.
                foreach (int w in PullRight(g)) yield return w;
                afterBlank = g.Game.EggList.Count;
                foreach (int w in g.TakeShot()) yield return w;
                blankRefused = g.MessageReaches(300);
            }

            Assert.True(full.Finished);
            Assert.Equal(2, afterBlank);
            Assert.Equal(GameScript.Red, full.Game.EggList[0].EggColor);
            Assert.True(numberChanged);
            Assert.Equal(Color.White, newEgg);
            Assert.True(quietAgain && blankRefused);
        }

        /// <summary>
        /// True when every pixel of the rectangle matches in both 1280-wide shots; returns false at
        /// the first difference.
        /// </summary>
        static bool SameIn(Color[] one, Color[] other, Rectangle area)
        {
            for (int y = area.Top; y < area.Bottom; y++)
                for (int x = area.Left; x < area.Right; x++)
                    if (one[y * 1280 + x] != other[y * 1280 + x]) { return false; }
            return true;
        }

        /// <summary>
        /// Escape pauses and Escape resumes. Back shows a question and B cancels it. Back followed
        /// by a held A makes the game exit by itself before the script ends.
        /// </summary>
        [Fact]
        public void BackAsksBeforeExitingAndEscapePauses()
        {
            GameScript s = new GameScript();
            List<Game1.GameState> states = new List<Game1.GameState>();
            bool asked = false, cancelled = false, exiting = false;
            s.Run(Script);
            // The pad is shared by the whole process and the script ends holding A, so A is
            // released before the next test reuses the pad.
            s.Pad.Release(Buttons.A);

            IEnumerable<int> Script(GameScript g)
            {
                foreach (int w in g.StartPlaying()) yield return w;
                yield return 40;
                foreach (int w in g.Tap(GameScript.KeyEscape)) yield return w;
                states.Add(g.Game.currentGameState);
                foreach (int w in g.Tap(GameScript.KeyEscape)) yield return w;
                states.Add(g.Game.currentGameState);
                foreach (int w in g.Tap(Buttons.Back)) yield return w;
                foreach (int w in g.TakeShot()) yield return w;
                asked = g.MessageReaches(300);
                foreach (int w in g.Tap(Buttons.B)) yield return w;
                yield return 90;
                foreach (int w in g.TakeShot()) yield return w;
                cancelled = !g.MessageReaches(300);
                foreach (int w in g.Tap(Buttons.Back)) yield return w;
                exiting = true;
                // A is held for 60 frames. If the game exits in that time, the script never ends
                // and Finished stays false. If not, the script ends, GameScript calls Exit, and
                // Finished turns true, failing the last assert.
                g.Pad.Press(Buttons.A);
                yield return 60;
            }

            Assert.Equal(new[] { Game1.GameState.Paused, Game1.GameState.Playing }, states);
            Assert.True(asked && cancelled && exiting);
            Assert.False(s.Finished, "A should end the game's Run");
        }
    }
}
