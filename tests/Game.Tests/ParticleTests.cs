/*
 * Checks three things: how a bare Particle moves and dies, that the explosion smoke keeps a
 * bounded pool and reuses it when driven by hand, and, through the real game, that the
 * flamethrower shows particles until the egg is gone and then the store message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EasterBunneh;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Game.Tests
{
    public class ParticleTests
    {
        /// <summary>
        /// Velocity is updated before position: 100 + (-200 × 0.5) = 0, so the first half second
        /// leaves the particle at (5, 5). The second half second reaches the 1.0 lifetime and
        /// deactivates it, and Initialize makes it active again.
        /// </summary>
        [Fact]
        public void ParticleMovesByItsNewVelocityAndDiesAtItsLifetime()
        {
            Particle p = new Particle();
            Assert.False(p.Active);
            p.Initialize(new Vector2(5, 5), new Vector2(100, 0), new Vector2(-200, 0), 1.0f, 1, 0);
            p.Update(0.5f);
            Assert.Equal(Vector2.Zero, p.Velocity);
            Assert.Equal(new Vector2(5, 5), p.Position);
            Assert.True(p.Active);
            p.Update(0.5f);
            Assert.False(p.Active);
            p.Initialize(Vector2.Zero, Vector2.Zero, Vector2.Zero, 1.0f, 1, 0);
            Assert.True(p.Active);
        }

        /// <summary>Smoke that records each particle it starts.</summary>
        class RecordingSmoke : ExplosionSmokeParticleSystem
        {
            /// <summary>
            /// Every particle handed to InitializeParticle, in order, so a pooled particle started
            /// twice appears twice.
            /// </summary>
            public readonly List<Particle> Started = new List<Particle>();

            /// <summary>
            /// Two effects, so the pool holds twice the smoke's maxNumParticles.
            /// </summary>
            public RecordingSmoke(Game1 game) : base(game, 2) { }

            protected override void InitializeParticle(Particle p, Vector2 where)
            {
                base.InitializeParticle(p, where);
                Started.Add(p);
            }
        }

        [Fact]
        public void PoolIsBoundedAndReusedAndSmokeSlowsDown()
        {
            GameScript s = new GameScript(attachPad: false);
            RecordingSmoke smoke = null;
            int firstBurst = 0, afterTen = 0, pool = 0, afterReuse = 0, poolAfterReuse = 0;
            s.Run(Script);

            IEnumerable<int> Script(GameScript g)
            {
                // Built while the game runs but never added to Components, so only the calls below
                // update it.
                smoke = new RecordingSmoke(g.Game);
                smoke.Initialize();
                smoke.AddParticles(new Vector2(640, 360));
                firstBurst = smoke.Started.Count;
                // Nine more bursts ask for at least 90 more particles, past the 40 the asserts
                // expect the pool to hold, so the count stops at 40 with every slot started once.
                for (int i = 0; i < 9; i++) { smoke.AddParticles(new Vector2(640, 360)); }
                afterTen = smoke.Started.Count;
                pool = smoke.Started.Distinct().Count();
                // One 2.6 s step outlasts every lifetime, which the asserts bound at 2.5 s, so all
                // particles go inactive and the next burst reuses the same objects.
                smoke.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(2.6)));
                smoke.AddParticles(new Vector2(640, 360));
                afterReuse = smoke.Started.Count;
                poolAfterReuse = smoke.Started.Distinct().Count();
                yield break;
            }

            Assert.InRange(firstBurst, 10, 20);
            Assert.Equal(40, afterTen);
            Assert.Equal(40, pool);
            Assert.InRange(afterReuse - afterTen, 10, 20);
            Assert.Equal(40, poolAfterReuse);
            foreach (Particle p in smoke.Started.Skip(afterTen))
            {
                Assert.Equal(new Vector2(640, 360), p.Position);
                Assert.InRange(p.Velocity.Length(), 20, 200);
                // A negative dot product means acceleration points against velocity, so each smoke
                // particle slows down.
                Assert.True(Vector2.Dot(p.Velocity, p.Acceleration) < 0);
                Assert.InRange(p.Lifetime, 1.0f, 2.5f);
            }
        }

        /// <summary>
        /// Picks the tool at (1080, 260) and expects red-leaning pixels in the middle after 150
        /// frames. It then expects only background there 200 frames after the egg is smashed, and
        /// the store message once the tool is off.
        /// </summary>
        [Fact]
        public void FlamethrowerShowsParticlesWhileItBurnsThenTheStore()
        {
            GameScript s = new GameScript();
            Rectangle middle = new Rectangle(560, 260, 160, 180);
            int burning = 0, afterwards = -1;
            bool store = false;
            s.Run(Script);

            IEnumerable<int> Script(GameScript g)
            {
                foreach (int w in g.StartPlaying()) yield return w;
                foreach (int w in g.PickDestroyTool(1080, 260)) yield return w;
                Assert.True(g.Game.flame_active);
                yield return 150;
                foreach (int w in g.TakeShot()) yield return w;
                burning = g.Count(middle, c => c.R > 128);
                foreach (int w in g.Until(() => g.Game.flame_eggsmashed)) yield return w;
                yield return 200;
                foreach (int w in g.TakeShot()) yield return w;
                afterwards = g.Count(middle, c => c != GameScript.Background);
                foreach (int w in g.Until(() => !g.Game.flame_active)) yield return w;
                foreach (int w in g.TakeShot()) yield return w;
                store = g.MessageReaches(300);
            }

            Assert.True(s.Finished);
            Assert.True(burning > 500, "particles while burning: " + burning);
            Assert.Equal(0, afterwards);
            Assert.True(store);
        }
    }
}
