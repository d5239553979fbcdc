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
    /// FlameParticleSystem uses general purpose particle helpers and specifies attributes 
    /// that in this case make a "fire" type look and feel.
    /// 
    /// The DrawOrder value is set to draw this particle system above the smoke particle system.
    /// </summary>
    public class FlameParticleSystem : ParticleSystem
    {
        public FlameParticleSystem(Game1 game, int howManyEffects)
            : base(game, howManyEffects)
        {
        }

        /// <summary>
        /// This set LOTS of initialized constants.
        /// </summary>
        protected override void InitializeConstants()
        {
            // Only the texture differs from PlasmaParticleSystem. The other constants and
            // InitializeParticle are the same.
            textureFilename = "Destruction/particlefire";

            minInitialSpeed = 140;
            maxInitialSpeed = 600;

            // Left at zero because InitializeParticle replaces it with a deceleration that stops
            // each particle near the end of its life. For example, 600 px/s over 1.0 s gives 600
            // px/s².
            minAcceleration = 0;
            maxAcceleration = 0;

            minLifetime = 0.5f;
            maxLifetime = 1.0f;

            minScale = 0.3f;
            maxScale = 1.0f;

            minNumParticles = 20;
            maxNumParticles = 25;

            minRotationSpeed = -MathHelper.PiOver4;
            maxRotationSpeed = MathHelper.PiOver4;

            // Additive blending sums overlapping particles, so dense areas only get brighter,
            // never darker.
            spriteBlendMode = BlendState.Additive;

            // Set the DrawOrder of the SpriteBatch.
            DrawOrder = 200;
        }


        /// <summary>
        /// This initialized a particle
        /// </summary>
        /// <param name="p">the particle</param>
        /// <param name="where">where to spawn the particle</param>
        protected override void InitializeParticle(Particle p, Vector2 where)
        {
            // Use the base InitializeParticle to pick a random velocity, etc.
            base.InitializeParticle(p, where);

            // Simulate some friction by applying a scaled down acceleration in the opposite
            // direction of the velocity.
            p.Acceleration = -p.Velocity / p.Lifetime;
        }
    }
}
