/*
 * Drives the game through scripted input to check saving and loading. Each test builds a
 * GameScript, sets Guide.SimulateTrialMode where it needs to, and passes Run a local iterator that
 * Run steps through. The iterator stores what it sees in captured locals, and the assertions check
 * them after Run returns. The first test saves one egg, reads savegame.xml with XmlSerializer,
 * then starts a second game that loads it and checks the egg pixel. The second test reloads within
 * one session after the pad is detached and reattached. The third test never sets
 * SimulateTrialMode and expects the data folder to stay empty.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using EasterBunneh;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Game.Tests
{
    public class SaveTests
    {
        [Fact]
        public void FullGameSavesTheEggAndTheNextGameLoadsIt()
        {
            // The save file is expected under an EasterBunneh subfolder of the fresh folder this
            // returns.
            string folder = GameScript.FreshDataFolder();
            string file = Path.Combine(folder, "EasterBunneh", "savegame.xml");
            GameScript first = new GameScript();
            // SimulateTrialMode is static, so it is set before each Run rather than relying on
            // what a previous test left.
            Guide.SimulateTrialMode = false;
            // Each flag starts as the opposite of its expected value, so a script that stops early
            // fails the assertion.
            bool message = false, longMessage = true;
            first.Run(g => Save(g));

            IEnumerable<int> Save(GameScript g)
            {
                foreach (int w in g.StartPlaying()) yield return w;
                foreach (int w in g.FillEggRed()) yield return w;
                yield return 260;
                foreach (int w in g.Tap(Buttons.X)) yield return w;
                foreach (int w in g.TakeShot()) yield return w;
                // Both checks read the shot just taken, after X has been tapped.
                message = g.MessageReaches(70);
                longMessage = g.MessageReaches(200);
            }

            Assert.True(first.Finished);
            // The message must reach 70 but not 200.
            Assert.True(message && !longMessage, "Done! shows once the egg is saved");
            List<SavableEgg> saved;
            using (FileStream stream = File.OpenRead(file))
            {
                // The file is read back as a List<SavableEgg>, so it must hold exactly one red
                // egg.
                saved = (List<SavableEgg>)new XmlSerializer(typeof(List<SavableEgg>)).Deserialize(stream);
            }
            Assert.Single(saved);
            Assert.Equal(GameScript.Red, saved[0].EggColor);

            GameScript second = new GameScript();
            // The second game sets trial mode again before its own Run.
            Guide.SimulateTrialMode = false;
            Color egg = Color.Transparent;
            second.Run(Load);

            IEnumerable<int> Load(GameScript g)
            {
                foreach (int w in g.StartPlaying()) yield return w;
                // The shot is taken only after GameIsLoaded turns true, so the pixel reflects the
                // loaded egg.
                foreach (int w in g.Until(() => g.Game.GameIsLoaded)) yield return w;
                yield return 5;
                foreach (int w in g.TakeShot()) yield return w;
                egg = g.Pixel(640, 380);
            }

            Assert.True(second.Finished);
            Assert.Single(second.Game.EggList);
            Assert.Equal(GameScript.Red, egg);
        }

        [Fact]
        public void ReloadAfterThePadReturnsShowsTheFirstEgg()
        {
            // Only the clearing matters here; the returned folder is unused.
            GameScript.FreshDataFolder();
            GameScript s = new GameScript();
            Guide.SimulateTrialMode = false;
            // Starts at -1 so a script that stops before counting fails the check against 2.
            int eggsBefore = -1;
            Color egg = Color.Transparent;
            s.Run(Script);

            IEnumerable<int> Script(GameScript g)
            {
                foreach (int w in g.StartPlaying()) yield return w;
                foreach (int w in g.FillEggRed()) yield return w;
                yield return 260;
                foreach (int w in g.Tap(Buttons.X)) yield return w;
                foreach (int w in g.Tap(GameScript.KeyR)) yield return w;
                // After X and then R, two eggs are expected; after the reload only one should
                // remain.
                eggsBefore = g.Game.EggList.Count;
                g.Pad.Detach();
                yield return 10;
                // The detached pad is replaced with a newly attached one, and the script keeps
                // using it through g.Pad.
                g.Pad = VirtualGamePad.Attach();
                foreach (int w in g.Tap(Buttons.A)) yield return w;
                foreach (int w in g.Until(() => g.Game.GameIsLoaded)) yield return w;
                yield return 5;
                foreach (int w in g.TakeShot()) yield return w;
                egg = g.Pixel(640, 380);
            }

            Assert.True(s.Finished);
            Assert.Equal(2, eggsBefore);
            Assert.Single(s.Game.EggList);
            Assert.Equal(GameScript.Red, egg);
        }

        [Fact]
        public void TrialSavesNothingAndShowsTheStore()
        {
            string folder = GameScript.FreshDataFolder();
            GameScript s = new GameScript();
            // Both flags start opposite to their expected values.
            bool before = true, after = false;
            s.Run(Script);

            IEnumerable<int> Script(GameScript g)
            {
                foreach (int w in g.StartPlaying()) yield return w;
                foreach (int w in g.TakeShot()) yield return w;
                before = g.MessageReaches(300);
                foreach (int w in g.Tap(Buttons.X)) yield return w;
                foreach (int w in g.TakeShot()) yield return w;
                after = g.MessageReaches(300);
            }

            Assert.True(s.Finished);
            Assert.False(before);
            Assert.True(after);
            // No file or subfolder of any kind may appear in the data folder.
            Assert.Empty(Directory.GetFileSystemEntries(folder));
        }
    }
}
