/*
 * Asteroid models one rock that spins and drifts leftward. Its constructor picks size-based armor,
 * health, speed, spin, spawn point and collision damage from the shared Random. It then takes a
 * texture from the preloaded asteroid pools and copies its pixels into ColorData. Each Update adds
 * the spin and moves it left by Velocity; once LoseHealth brings health to zero or below, IsDying
 * is set and Update counts time until IsAlive turns false. Draw renders the tinted sprite around
 * its center with a red health bar, and BoundingRectangle gives the axis-aligned box of the
 * rotated sprite.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace Light_Fighters
{
    class Asteroid
    {
        /// <summary>
        /// Full health for each size; HealthPercent divides by these, so a fresh asteroid reads
        /// 100.
        /// </summary>
        const int m_MaxHealthSmall = 45;
        const int m_MaxHealthMedium = 70;
        const int m_MaxHealthLarge = 135;

        /// <summary>
        /// Time collected since dying began; only Update advances it, and only while IsDying is
        /// set.
        /// </summary>
        TimeSpan m_DeathTime = TimeSpan.Zero;

        /// <summary>
        /// Pixel colors of the texture in row order, Width * Height entries, exposed through
        /// ColorData.
        /// </summary>
        private Color[] m_ColorData;

        private AsteroidSize m_Size;
        private Texture2D m_Texture;
        private Vector2 m_Position;
        private Animation m_DeathAnimation;
        private float m_Rotation;
        private float m_Health;
        private float m_Velocity;
        private Vector2 m_Origin;
        private float m_RotationSeed;
        private int m_Armor;
        private Texture2D m_HealthTexture;
        private bool m_IsAlive;
        private bool m_IsDying;
        private bool m_HasBegunDeath;
        private float m_Damage;
        private Color m_Hue;

        /// <summary>
        /// Size must be set before LoadContent, and LoadContent must run before SetColorData,
        /// because the array size comes from the chosen texture.
        /// </summary>
        internal Asteroid(ContentManager content, AsteroidSize size, Random ranGen, Color hue)
        {
            Size = size;
            IsAlive = true;
            m_Hue = hue;

            switch(size)
            {
                case AsteroidSize.Small:
                    m_Armor = 1;
                    m_Health = m_MaxHealthSmall;
                    Velocity = ranGen.NextFloat(.5f, 1f);
                    m_RotationSeed = ranGen.NextFloat(.005f, .009f);
                    // Small rocks spawn furthest right, with X from 1600 to 2499 and Y from 100 to
                    // 539, so they enter the view later than the others.
                    m_Position = new Vector2(ranGen.Next(1600, 2500), ranGen.Next(100, 540));
                    m_Damage = 5;
                    break;
                case AsteroidSize.Medium:
                    m_Armor = 5;
                    m_Health = m_MaxHealthMedium;
                    Velocity = ranGen.NextFloat(.3f, .5f);
                    m_RotationSeed = ranGen.NextFloat(.001f, .005f);
                    m_Position = new Vector2(ranGen.Next(1400, 1750), ranGen.Next(100, 450));
                    m_Damage = 10;
                    break;
                case AsteroidSize.Large:
                    m_Armor = 10;
                    m_Health = m_MaxHealthLarge;
                    // Large rocks are the slowest and spawn in a narrower vertical band, with Y
                    // from 150 to 339.
                    Velocity = ranGen.NextFloat(.08f, .3f);
                    m_RotationSeed = ranGen.NextFloat(.0002f, .001f);
                    m_Position = new Vector2(ranGen.Next(1400, 1750), ranGen.Next(150, 340));
                    m_Damage = 25;
                    break;
            }

            LoadContent(content, size, ranGen);
            SetColorData();
        }

        internal void LoadContent(ContentManager content, AsteroidSize size, Random ranGen)
        {
            // The starting 1 is overwritten in every listed size case. Small and medium rocks pick
            // an index from 0 to 9 and large ones from 0 to 4, so the pools must hold at least
            // that many textures.
            int randomAsteroid = 1;
            switch(size)
            {
                case AsteroidSize.Small:
                    randomAsteroid = ranGen.Next(0, 10);
                    m_Texture = AsteroidContentManager.SmallAsteroids[randomAsteroid];
                    break;
                case AsteroidSize.Medium:
                    randomAsteroid = ranGen.Next(0, 10);
                    m_Texture = AsteroidContentManager.MediumAsteroids[randomAsteroid];
                    break;
                case AsteroidSize.Large:
                    randomAsteroid = ranGen.Next(0, 5);
                    m_Texture = AsteroidContentManager.LargeAsteroids[randomAsteroid];
                    break;
            }

            m_HealthTexture = MiscObjectContentManager.HealthBar;
        }

        internal void Update(GameTime gameTime)
        {
            // Spin and drift are applied per call and are not scaled by elapsed time. For example,
            // a Velocity of 0.75 moves the rock 0.75 pixels left on every update.
            Rotation += m_RotationSeed;
            Position = new Vector2(Position.X - Velocity, Position.Y);


            if (IsDying)
            {
                m_DeathTime = m_DeathTime.Add(gameTime.ElapsedGameTime);
                // Milliseconds is the 0–999 component of the collected span, not the total. With
                // per-frame steps it passes 250 about a quarter second after dying starts. A dying
                // rock is still drawn until then.
                if (m_DeathTime.Milliseconds > 250) IsAlive = false;
            }
        }

        internal void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (IsAlive)
            {
                spriteBatch.Draw(Texture, Position, null, m_Hue, Rotation, Origin, 1f, SpriteEffects.None, 0);
                // The bar starts a quarter of the bar texture's width left of the center. It sits
                // below the sprite by half the sprite height, plus half the bar height, plus 15.
                // Its width is HealthPercent in pixels, so a full bar is 100 px wide, and it uses
                // a 6-px strip starting at row 7 of the bar texture. For example, a medium rock at
                // 35 of 70 health draws a bar 50 px wide.
                spriteBatch.Draw(m_HealthTexture, new Rectangle((int)m_Position.X - m_HealthTexture.Width/4, (int)m_Position.Y + Texture.Height/2 + m_HealthTexture.Height/2 + 15, (int)HealthPercent, 6), new Rectangle(0, 7, m_HealthTexture.Width, 6), Color.Red);
            }
        }

        private void SetColorData()
        {
            m_ColorData = new Color[Width * Height];

            if (Texture != null)
            {
                Texture.GetData(m_ColorData);
            }
        }

        internal Color[] ColorData
        {
            get
            {
                return m_ColorData;
            }
        }

        internal int Height
        {
            get
            {
                return Texture.Height;
            }
        }

        internal int Width
        {
            get
            {
                return Texture.Width;
            }
        }

        internal float HealthPercent
        {
            get
            {
                switch(Size)
                {
                    case AsteroidSize.Small:
                        // For example, a small rock at 9 health gives 9 * 100 / 45 = 20.
                        return m_Health * 100 / m_MaxHealthSmall;
                    case AsteroidSize.Medium:
                        return m_Health * 100 / m_MaxHealthMedium;
                    case AsteroidSize.Large:
                        return m_Health * 100 / m_MaxHealthLarge;
                    default:
                        // Any size outside the three listed ones reports 1.
                        return 1f;
                }
            }
        }

        internal Rectangle BoundingRectangle
        {
            get
            {
                // The sprite is moved so its origin sits at (0,0), rotated there, then moved to
                // Position. This matches the origin, rotation and scale of 1 used in Draw, so the
                // box covers the drawn sprite.
                Matrix matrix = Matrix.CreateTranslation(new Vector3(-Origin, 0.0f)) *
                                Matrix.CreateRotationZ(Rotation) *
                                Matrix.CreateTranslation(new Vector3(Position, 0.0f));
                return CalculateBoundingRectangle(new Rectangle(0, 0, Texture.Width, Texture.Height), matrix);
            }
        }

        /// <summary>
        /// Transforms the four corners and keeps the smallest and largest X and Y. For example, a
        /// 100x100 sprite rotated 45 degrees gives a box of about 141x141 around Position. The
        /// integer casts truncate toward zero.
        /// </summary>
        internal static Rectangle CalculateBoundingRectangle(Rectangle rectangle, Matrix transform)
        {
            Vector2 leftTop = new Vector2(rectangle.Left, rectangle.Top);
            Vector2 rightTop = new Vector2(rectangle.Right, rectangle.Top);
            Vector2 leftBottom = new Vector2(rectangle.Left, rectangle.Bottom);
            Vector2 rightBottom = new Vector2(rectangle.Right, rectangle.Bottom);

            // Transform all four corners into work space
            Vector2.Transform(ref leftTop, ref transform, out leftTop);
            Vector2.Transform(ref rightTop, ref transform, out rightTop);
            Vector2.Transform(ref leftBottom, ref transform, out leftBottom);
            Vector2.Transform(ref rightBottom, ref transform, out rightBottom);

            // Find the minimum and maximum extents of the rectangle in world space
            Vector2 min = Vector2.Min(Vector2.Min(leftTop, rightTop),
                                      Vector2.Min(leftBottom, rightBottom));
            Vector2 max = Vector2.Max(Vector2.Max(leftTop, rightTop),
                                      Vector2.Max(leftBottom, rightBottom));

            return new Rectangle((int)min.X, (int)min.Y, (int)(max.X - min.X), (int)(max.Y - min.Y));
        }

        internal Vector2 Origin
        {
            get
            {
                // Zero marks the origin as not yet computed. Integer halving means a 75x51 texture
                // gets (37, 25).
                if (m_Origin == Vector2.Zero)
                {
                    m_Origin = new Vector2(Texture.Width / 2, Texture.Height / 2);
                }
                return m_Origin;
            }
        }

        internal float Velocity
        {
            get
            {
                return m_Velocity;
            }
            set
            {
                m_Velocity = value;
            }
        }

        internal AsteroidSize Size
        {
            get
            {
                return m_Size;
            }
            set
            {
                m_Size = value;
            }
        }

        internal Texture2D Texture
        {
            get
            {
                return m_Texture;
            }
            set
            {
                m_Texture = value;
            }
        }

        internal Vector2 Position
        {
            get
            {
                return m_Position;
            }
            set
            {
                m_Position = value;
            }
        }

        internal float Health
        {
            get
            {
                return m_Health;
            }
            set
            {
                m_Health = value;
            }
        }

        internal float Rotation
        {
            get
            {
                return m_Rotation;
            }
            set
            {
                m_Rotation = value;
            }
        }

        internal int Armor
        {
            get
            {
                return m_Armor;
            }
            set
            {
                m_Armor = value;
            }
        }

        internal bool IsAlive
        {
            get
            {
                return m_IsAlive;
            }
            set
            {
                m_IsAlive = value;
            }
        }

        /// <summary>
        /// Damage of zero or less is ignored, but the death check still runs. Nothing here clears
        /// IsDying, and Armor is not applied here.
        /// </summary>
        internal void LoseHealth(float damage)
        {
            if (damage > 0)
            {
                this.Health = Health - damage;
            }

            if (this.Health <= 0)
            {
                m_IsDying = true;
            }
        }

        internal bool IsDying
        {
            get
            {
                return m_IsDying;
            }
            set
            {
                m_IsDying = value;
            }
        }

        internal bool HasBegunDeath
        {
            get
            {
                return m_HasBegunDeath;
            }
            set
            {
                m_HasBegunDeath = value;
            }
        }

        internal float Damage
        {
            get
            {
                return m_Damage;
            }
            set
            {
                m_Damage = value;
            }
        }

        public Color Hue
        {
            get { return m_Hue; }
            set { m_Hue = value; }
        }

        public SoundEffect ExplosionSound
        {
            // Every asteroid returns the same shared sound instance.
            get { return SoundContentManager.AsteroidExplosionSound; }
        }




    }
}
