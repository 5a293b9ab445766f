using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Light_Fighters
{
    /// <summary>
    /// Base for pooled effects. Every particle is allocated once in Initialize. Bursts take
    /// particles from the free queue, and Update returns them when they expire. Subclasses supply
    /// all tuning values in InitializeConstants.
    /// </summary>
    abstract class ParticleSystem : DrawableGameComponent
    {
        #region Fields

        /// <summary>
        /// Components draw in ascending DrawOrder, so alpha-blended systems draw before additive
        /// ones.
        /// </summary>
        internal const int AlphaBlendDrawOrder = 100;
        internal const int AdditiveDrawOrder = 200;

        private GameMain game;

        //This texture will be used to draw the particles
        private Texture2D texture;
        private Vector2 origin;

        //this value should be more than 1 to prevent some slowdown errors
        private int howManyEffects;

        //These arrays store the actual particles and
        //free particles respectively
        private Particle[] particles;
        /// <summary>
        /// Holds only inactive particles. Each particle is enqueued once at start and once more
        /// each time it expires.
        /// </summary>
        private Queue<Particle> freeParticles;

        protected int minNumParticles;
        protected int maxNumParticles;

        //This value keeps track of other values our particles need for setup
        protected string textureFilename;
        protected float minInitialSpeed;
        protected float maxInitialSpeed;
        protected float minAcceleration;
        protected float maxAcceleration;
        protected float minRotationSpeed;
        protected float maxRotationSpeed;
        protected float minLifetime;
        protected float maxLifetime;
        protected float minScale;
        protected float maxScale;

        //Since each type of particle effect will need to set this component differently
        //I use this abstract method to set it from each type
        //The Particle System method then takes care of storing this when
        //the effect is first initialized.
        protected BlendState blendState;
        /// <summary>
        /// Called before the pool is allocated, so it must set maxNumParticles. It must also set
        /// textureFilename before LoadContent runs.
        /// </summary>
        protected abstract void InitializeConstants();

        #endregion Fields

        #region Constructors

        /// <summary>
        /// This constructor does no work, it simply passes its arguments to the base class
        /// </summary>
        /// <param name="game"></param>
        /// <param name="howManyEffects"></param>
        /// how many times each Particle System will be able to initialize
        protected ParticleSystem(GameMain game, int howManyEffects)
            : base(game)
        {
            this.game = game;
            this.howManyEffects = howManyEffects;
        }

        #endregion Constructors

        #region Methods

        internal int FreeParticleCount
        {
            get { return freeParticles.Count; }
        }

        /// <summary>
        /// Order matters here. The constants must exist before the arrays are sized, and
        /// base.Initialize comes last because it triggers LoadContent. The pool holds
        /// howManyEffects * maxNumParticles particles; for example, 2 effects of 450 make 900.
        /// </summary>
        public override void Initialize()
        {
            InitializeConstants();

            //First, We allocate the particle arrays based on how many uses we need;
            particles = new Particle[howManyEffects * maxNumParticles];
            freeParticles = new Queue<Particle>(howManyEffects * maxNumParticles);

            //For every Particle index we add to the particle array
            for (int i = 0; i < particles.Length; i++)
            {
                particles[i] = new Particle();
                freeParticles.Enqueue(particles[i]);
            }
            base.Initialize();
        }

        protected override void LoadContent()
        {
            // Throws if a subclass never set a texture name.
            if (string.IsNullOrEmpty(textureFilename))
            {
                String message = "A Texture Name was not supplied";
                throw new InvalidOperationException(message);
            }

            texture = game.Content.Load<Texture2D>(textureFilename);
            // A centred origin makes rotation and scaling pivot on the particle's middle. Odd
            // sizes are truncated by integer division.
            origin.X = texture.Width / 2;
            origin.Y = texture.Height / 2;

            base.LoadContent();
        }

        /// <summary>
        /// Adds some new particles to the particle system
        /// </summary>
        /// <param name="where">Where we want the new particles to emit from</param>
        internal void AddParticles(Vector2 where)
        {
            AddParticles(where, Color.White);
        }

        /// <summary>
        /// Adds some new particles to the particle system.
        /// </summary>
        /// <param name="where">Where we want the new particles to emit from</param>
        /// <param name="tint">
        /// The color of the particles to be emitted
        /// (useful for damage variation based on color to designate entity class)
        /// </param>
        internal void AddParticles(Vector2 where, Color tint)
        {
            //Determine how many particles we want to create based on user-set randomization
            int numToAdd = GameMain.m_RandomGen.Next(minNumParticles, maxNumParticles);

            //This loop will terminate either after we add the randomized number of particles
            //Or when we run out of free particles in the pool
            for (int i = 0; i < numToAdd && freeParticles.Count > 0; i++)
            {
                Particle particle = freeParticles.Dequeue();
                particle.Tint = tint;
                InitializeParticle(particle, where);
            }
        }

        /// <summary>
        /// Adds some new particles to the particle system.
        /// </summary>
        /// <param name="where">Where we want the new particles to emit from</param>
        /// <param name="particleTint">
        /// The color of the particles to be emitted
        /// (useful for damage variation based on color to designate entity class)
        /// </param>
        /// <param name="direction">The face direction of the source of the effect</param>
        internal void AddParticles(Vector2 where, Color particleTint, FaceDirection direction)
        {
            //Determine how many particles we want to create based on user-set randomization
            int numToAdd = GameMain.m_RandomGen.Next(minNumParticles, maxNumParticles);

            //This loop will terminate either after we add the randomized number of particles
            //Or when we run out of free particles in the pool
            for (int i = 0; i < numToAdd && freeParticles.Count > 0; i++)
            {
                Particle particle = freeParticles.Dequeue();
                particle.Tint = particleTint;
                InitializeParticle(particle, where, direction);
            }
        }

        /// <summary>
        /// Sets up a particle to be added in AddParticles()
        /// </summary>
        /// <param name="p">The particle we want to initialize</param>
        /// <param name="where">The position we want the initialized particle to emit from</param>
        protected virtual void InitializeParticle(Particle p, Vector2 where)
        {
            //Get a random direction vector to give the effect some variation
            Vector2 direction = PickRandomDirection();

            float initialSpeed =
                GameMain.RandomBetween(minInitialSpeed, maxInitialSpeed);
            float initialAcceleration =
                GameMain.RandomBetween(minAcceleration, maxAcceleration);
            float initialLifetime =
                GameMain.RandomBetween(minLifetime, maxLifetime);
            float initialScale =
                GameMain.RandomBetween(minScale, maxScale);
            float initialRotationSpeed =
                GameMain.RandomBetween(minRotationSpeed, maxRotationSpeed);

            p.Initialize(
                where,
                initialSpeed * direction,
                initialAcceleration * direction,
                initialLifetime,
                initialScale,
                initialRotationSpeed);
        }

        protected virtual void InitializeParticle(Particle p, Vector2 where, FaceDirection faceDirection)
        {
            //Get a random direction vector to give the effect some variation
            Vector2 direction = PickRandomDirection(faceDirection);

            float initialSpeed =
                GameMain.RandomBetween(minInitialSpeed, maxInitialSpeed);
            float initialAcceleration =
                GameMain.RandomBetween(minAcceleration, maxAcceleration);
            float initialLifetime =
                GameMain.RandomBetween(minLifetime, maxLifetime);
            float initialScale =
                GameMain.RandomBetween(minScale, maxScale);
            float initialRotationSpeed =
                GameMain.RandomBetween(minRotationSpeed, maxRotationSpeed);

            p.Initialize(
                where,
                initialSpeed * direction,
                initialAcceleration * direction,
                initialLifetime,
                initialScale,
                initialRotationSpeed);
        }

        /// <summary>
        /// Get a random direction vector
        /// </summary>
        /// <returns></returns>
        protected virtual Vector2 PickRandomDirection()
        {
            // A uniform angle gives a unit vector, so velocity and acceleration lengths equal the
            // random magnitudes.
            float angle = GameMain.RandomBetween
                (0, (float)Math.PI * 2);
            return new Vector2((float)Math.Cos(angle),
                               (float)Math.Sin(angle));
        }

        /// <summary>
        /// Left gives a positive X push and every other direction a negative one. Y is the sine of
        /// a random angle, from -1 to 1. The vector is not normalised, so with X = 2 and Y = 0.5
        /// its length is about 2.06, and a speed of 300 becomes about 618.
        /// </summary>
        protected virtual Vector2 PickRandomDirection(FaceDirection direction)
        {
            float forwardDirectionForce = 1.5f;

            if (direction == FaceDirection.Left)
            {
                forwardDirectionForce =
                GameMain.RandomBetween(0.8f, 2.5f);
            }
            else
            {
                forwardDirectionForce =
                GameMain.RandomBetween(-0.8f, -2.5f);
            }

            float randomAngle =
                GameMain.RandomBetween(0, (float)Math.PI * 2);

                return new Vector2(forwardDirectionForce,
                                   (float)Math.Sin(randomAngle));
        }

        /// <summary>
        /// Only active particles are stepped. A particle goes back to the queue in the same frame
        /// it becomes inactive, so it is never queued twice.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            float deltaT = (float)gameTime.ElapsedGameTime.TotalSeconds;

            //See if the particle is active
            foreach (Particle p in particles)
            {
                if (p.Active)
                {
                    //If the particle is active, update it
                    p.Update(deltaT);

                    //Then, if after updating it it is no longer active, add it
                    //back to the free particle queue
                    if (!p.Active)
                    {
                        //Prevent strange color artifacts from fading particles
                        p.Tint = Color.White;
                        freeParticles.Enqueue(p);
                    }
                }
            }
            base.Update(gameTime);
        }

        /// <summary>
        /// Draws the particles associated with this particle system
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Draw(GameTime gameTime)
        {
            //Start to draw
            game.SpriteBatch.Begin(SpriteSortMode.Deferred, blendState);

            foreach (Particle p in particles)
            {
                if (p.Active == false)
                {
                    //If the particle is not active, continue to the next one
                    continue;
                }

                // normalized lifetime is a value from 0 to 1 
                //and represents how far a particle is through its life.  0 means it

                float normalizedLifetime = p.TimeSinceStart / p.Lifetime;

                //the more we increase this value, the more rapidly it fades in and out
                float alpha = 4 * normalizedLifetime * (1 - normalizedLifetime);

                // make particles grow as they age.  they'll start at 75% of their size, 
                //and increase to 100% once they're finished

                float scale = p.Scale * (.75f + .25f * normalizedLifetime);

                // Tint * alpha scales all four channels, which matches the premultiplied alpha
                // that XNA 4 blend states expect.
                game.SpriteBatch.Draw(texture,
                                       p.Position,
                                       null,
                                       p.Tint * alpha,
                                       p.Rotation,
                                       origin,
                                       scale,
                                       SpriteEffects.None,
                                       0.0f);
            }

            game.SpriteBatch.End();
            base.Draw(gameTime);
        }

        #endregion Methods
    }
}
