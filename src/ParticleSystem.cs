using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace EasterBunneh
{
    /// <summary>
    /// The base of the particle systems. A subclass sets its constants in InitializeConstants, which
    /// runs once before the pool is made; the pool holds howManyEffects times maxNumParticles
    /// particles, and a particle is reused once it is inactive.
    /// </summary>
    public abstract class ParticleSystem : DrawableGameComponent
    {
        Game1 game;
        int howManyEffects;
        Particle[] particles;
        Texture2D texture;
        Vector2 origin;

        // The constants that a subclass sets in InitializeConstants. Each particle takes a random
        // value between the min and the max of each.
        protected string textureFilename;
        protected float minInitialSpeed;
        protected float maxInitialSpeed;
        protected float minAcceleration;
        protected float maxAcceleration;
        protected float minLifetime;
        protected float maxLifetime;
        protected float minScale;
        protected float maxScale;
        protected int minNumParticles;
        protected int maxNumParticles;
        protected float minRotationSpeed;
        protected float maxRotationSpeed;
        protected BlendState spriteBlendMode;

        protected ParticleSystem(Game1 game, int howManyEffects)
            : base(game)
        {
            this.game = game;
            this.howManyEffects = howManyEffects;
        }

        public override void Initialize()
        {
            InitializeConstants();
            particles = new Particle[howManyEffects * maxNumParticles];
            for (int i = 0; i < particles.Length; i++)
            {
                particles[i] = new Particle();
            }
            base.Initialize();
        }

        protected override void LoadContent()
        {
            texture = game.Content.Load<Texture2D>(textureFilename);
            origin = new Vector2(texture.Width / 2, texture.Height / 2);
            base.LoadContent();
        }

        protected abstract void InitializeConstants();

        /// <summary>
        /// Starts between minNumParticles and maxNumParticles free particles at where, fewer when
        /// the pool runs short.
        /// </summary>
        public void AddParticles(Vector2 where)
        {
            int numParticles = Game1.Random.Next(minNumParticles, maxNumParticles + 1);
            for (int i = 0; i < particles.Length && numParticles > 0; i++)
            {
                if (!particles[i].Active)
                {
                    InitializeParticle(particles[i], where);
                    numParticles--;
                }
            }
        }

        /// <summary>
        /// Gives the particle a random direction, with its speed and acceleration along it, and a
        /// random lifetime, scale and rotation speed.
        /// </summary>
        protected virtual void InitializeParticle(Particle p, Vector2 where)
        {
            float angle = Game1.RandomBetween(0, MathHelper.TwoPi);
            Vector2 direction = new Vector2((float)System.Math.Cos(angle), (float)System.Math.Sin(angle));

            p.Initialize(where,
                direction * Game1.RandomBetween(minInitialSpeed, maxInitialSpeed),
                direction * Game1.RandomBetween(minAcceleration, maxAcceleration),
                Game1.RandomBetween(minLifetime, maxLifetime),
                Game1.RandomBetween(minScale, maxScale),
                Game1.RandomBetween(minRotationSpeed, maxRotationSpeed));
        }

        public override void Update(GameTime gameTime)
        {
            float dt = (float)gameTime.ElapsedGameTime.TotalSeconds;
            foreach (Particle p in particles)
            {
                if (p.Active)
                {
                    p.Update(dt);
                }
            }
            base.Update(gameTime);
        }

        /// <summary>
        /// Draws the active particles centred on the texture, fading in and out over their life.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            game.SpriteBatch.Begin(SpriteSortMode.Deferred, spriteBlendMode);
            foreach (Particle p in particles)
            {
                if (p.Active)
                {
                    float life = p.TimeSinceStart / p.Lifetime;
                    float alpha = 4 * life * (1 - life);
                    game.SpriteBatch.Draw(texture, p.Position, null, Color.White * alpha,
                        p.Rotation, origin, p.Scale, SpriteEffects.None, 0);
                }
            }
            game.SpriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
