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
    /// Initialize resets every field, so one instance can be started again after it goes inactive.
    /// </summary>
    public class Particle
    {
        // Position, velocity, and acceleration determine how the particle is positioned.
        // Velocity is in pixels per second and
        // acceleration is in pixels per second per second.

        // Position, Velocity, and Acceleration are marked public because they need to 
        // be modified each update and to make verbose get/set operators made no sense
        public Vector2 Position;
        public Vector2 Velocity;
        public Vector2 Acceleration;


        // The lifetime of the particle and how long it has existed.
        float lifetime, timeSinceStart;

        // The scale modifier used to control the size of the particle with regard
        // to the base size of the texture. 
        float scale;

        // The rotation of the particle and how fast it rotates (in radians). There is no
        // angular acceleration, so the rotation speed stays constant.
        float rotation, rotationSpeed;

        public float Lifetime
        {
            get { return lifetime; }
            set { lifetime = value; }
        }

        public float TimeSinceStart
        {
            get { return timeSinceStart; }
            set { timeSinceStart = value; }
        }

        public float Scale
        {
            get { return scale; }
            set { scale = value; }
        }

        public float Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }

        public float RotationSpeed
        {
            get { return rotationSpeed; }
            set { rotationSpeed = value; }
        }

        /// <summary>
        /// Becomes false once the age reaches Lifetime. A Lifetime of zero or less is inactive from
        /// the start.
        /// </summary>
        public bool Active
        {
            get { return TimeSinceStart < Lifetime; }
        }

        public void Initialize(Vector2 position, Vector2 velocity, Vector2 acceleration,
            float lifetime, float scale, float rotationSpeed)
        {
            Position = position;
            Velocity = velocity;
            Acceleration = acceleration;
            Lifetime = lifetime;
            Scale = scale;
            RotationSpeed = rotationSpeed;

            // This must be reset, or a restarted particle would keep its old age and could be
            // inactive at once.
            TimeSinceStart = 0.0f;

            // Start the particle at some random rotation.
            Rotation = Game1.RandomBetween(0, MathHelper.TwoPi);
        }

        /// <summary>
        /// dt is in seconds. Velocity changes before position, so this step's move already uses the
        /// new velocity. With velocity 100, acceleration -200 and dt 0.5, velocity becomes 0 and
        /// the particle does not move.
        /// </summary>
        public void Update(float dt)
        {
            // a particle's velocity changes by acceleration dictated by your PS (Particle System)
            Velocity += Acceleration * dt; 

            // a particle moves around on the screen by its velocity
            Position += Velocity * dt;

            // A particle also rotates on the screen by its rotation speed
            Rotation += RotationSpeed * dt;

            // We need to keep track of how long a particle exsits on the screen and for when to delete it.
            TimeSinceStart += dt;
        }
    }

}
