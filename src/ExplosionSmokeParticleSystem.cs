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
    /// Defines the smoke plume left behind by an explosion, drawn with alpha blending.
    /// 
    /// The particles in this system accelerate backwards: they start quickly
    /// but slow down over time.
    /// </summary>
    public class ExplosionSmokeParticleSystem : ParticleSystem
    {
        public ExplosionSmokeParticleSystem(Game1 game, int howManyEffects)
            : base(game, howManyEffects)
        {
        }

        protected override void InitializeConstants()
        {
            textureFilename = "Destruction/smoke";

            minInitialSpeed = 20;
            maxInitialSpeed = 200;

            minAcceleration = -10;
            maxAcceleration = -50;

            // Each particle lives 1.0 to 2.5 s, longer than flame and plasma at 0.5 to 1.0 s.
            minLifetime = 1.0f;
            maxLifetime = 2.5f;

            minScale = 1.0f;
            maxScale = 2.0f;

            minNumParticles = 10;
            maxNumParticles = 20;

            minRotationSpeed = -MathHelper.PiOver4;
            maxRotationSpeed = MathHelper.PiOver4;

            // Alpha blending lets smoke cover what lies behind it, unlike the additive systems,
            // which only brighten.
            spriteBlendMode = BlendState.AlphaBlend;

            // 100 keeps smoke beneath the flame and plasma systems, which use 200.
            DrawOrder = 100;
        }
    }
}
