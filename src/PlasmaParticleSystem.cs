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
    /// Plasma particles fly outward in random directions with varying speeds,
    /// slow down through simulated friction and fade away over the course of
    /// their short lifespans. They are drawn with additive blending.
    /// </summary>
    public class PlasmaParticleSystem : ParticleSystem
    {
        /// <summary>
        /// InitializeConstants also sets DrawOrder, and whichever assignment runs last decides it.
        /// </summary>
        public PlasmaParticleSystem(Game1 game, int howManyEffects)
            : base(game, howManyEffects)
        {
            DrawOrder = 100;
        }

        /// <summary>
        /// This sets LOTS of values in this particlesystem to their descriptions
        /// </summary>
        protected override void InitializeConstants()
        {
            textureFilename = "Destruction/particleplasma";
            
            minInitialSpeed = 140;
            maxInitialSpeed = 600;

            // Zero here because InitializeParticle replaces the acceleration anyway.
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

            spriteBlendMode = BlendState.Additive;

            DrawOrder = 200;
        }


        /// <summary>
        /// An acceleration of -Velocity / Lifetime brings speed to about zero as life ends. For
        /// example, speed 300 over 0.5 s gives 600 px/s² against the direction of travel. Lifetime
        /// is at least 0.5, so this never divides by zero.
        /// </summary>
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
