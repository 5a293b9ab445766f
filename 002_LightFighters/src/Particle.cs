/*
 * Holds one moving, spinning particle whose motion is integrated with a time step supplied by the
 * caller. Initialize prepares it for reuse, and Active reports whether it is still within its
 * lifetime.
 */
using Microsoft.Xna.Framework;

namespace Light_Fighters
{
    class Particle
    {
        #region Fields
        internal Vector2 Position;
        internal Vector2 Velocity;
        internal Vector2 Acceleration;
        private Color m_ColorTint = Color.White;

        private float rotationSpeed;
        private float rotation;
        private float scale;
        private float timeSinceStart;
        private float lifetime;
        #endregion

        #region Methods
        internal void Initialize(
            Vector2 position, Vector2 velocity, Vector2 acceleration,
            float lifetime, float scale, float rotationSpeed)
        {
            Position = position;
            Velocity = velocity;
            Acceleration = acceleration;
            Lifetime = lifetime;
            Scale = scale;
            RotationSpeed = rotationSpeed;

            // reset variables
            TimeSinceStart = 0.0f;
            // Resetting TimeSinceStart to 0 makes Active true again for any positive lifetime,
            // while a lifetime of 0 or less leaves the particle inactive at once. Tint is not
            // touched here, so a reused particle keeps its last tint unless the caller sets it.
            Rotation = GameMain.RandomBetween(0.0f, MathHelper.TwoPi);
        }

        internal void Update(float dt)
        {
            // Velocity is updated before position, so position moves by the new velocity. From
            // rest with acceleration (0, 10) and dt 0.5, velocity becomes (0, 5) and position
            // moves by (0, 2.5).
            Velocity += Acceleration * dt;
            Position += Velocity * dt;
            Rotation += RotationSpeed * dt;
            TimeSinceStart += dt;
        }
        #endregion

        #region Properties
        internal float Lifetime
        {
            get { return lifetime; }
            set { lifetime = value; }
        }

        internal Color Tint
        {
            get { return m_ColorTint; }
            set { m_ColorTint = value; }
        }

        internal float TimeSinceStart
        {
            get { return timeSinceStart; }
            set { timeSinceStart = value; }
        }

        internal float Scale
        {
            get { return scale; }
            set { scale = value; }
        }

        internal float Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }

        internal float RotationSpeed
        {
            get { return rotationSpeed; }
            set { rotationSpeed = value; }
        }

        internal bool Active
        {
            get { return TimeSinceStart < Lifetime; }
        }
        #endregion
    }
}
