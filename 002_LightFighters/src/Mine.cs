using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Light_Fighters
{
    /// <summary>
    /// Drifting mine that moves left each frame, takes damage, and disappears after a short dying
    /// phase.
    /// </summary>
    class Mine
    {
        #region Fields
        float m_Velocity = 0.5f;
        float m_PosX;
        float m_PosY;
        Color m_Color;
        bool m_IsDying;
        bool m_HasBegunDeath;

        Texture2D m_TextureBottom;
        Animation m_AnimationTop;
        Vector2 m_OriginBottom;
        /// <summary>
        /// The top animation pivots on a fixed 15,15 point instead of being measured from its
        /// texture.
        /// </summary>
        Vector2 m_OriginTop = new Vector2(15, 15);
        Color[] m_ColorData;

        // Rotations
        float m_RotationBottom;
        float m_RotationTop;

        // Animation
        AnimationPlayer m_AnimationPlayer;

        // Health and Death
        bool m_IsAlive = true;
        float m_Health;
        float m_MaxHealth = 25;
        TimeSpan m_DeathTime = TimeSpan.Zero;
        Texture2D m_HealthTexture;
        #endregion

        #region Constructor
        internal Mine()
        {
            // A new Random is seeded from the clock, so mines built in the same tick can spawn at
            // the same spot.
            Random rand = new Random();
            m_AnimationPlayer = new AnimationPlayer();
            m_Health = m_MaxHealth;
            LoadContent();
            // Next's upper bound is exclusive: X falls in 1400..1779 and Y in 200..449.
            m_PosX = rand.Next(1400, 1780);
            m_PosY = rand.Next(200, 450);
        }

        private void LoadContent()
        {
            m_TextureBottom = MiscObjectContentManager.MineBottomTexture;
            m_AnimationTop = MiscObjectContentManager.MineTopAnimation;
            m_HealthTexture = MiscObjectContentManager.HealthBar;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Main update method.
        /// </summary>
        internal void Update(GameTime gameTime)
        {
            // Movement is per frame, not per elapsed time, so the drift speed follows the frame
            // rate.
            m_PosX -= m_Velocity;
            m_RotationBottom -= 0.007f;
            m_RotationTop += 0.010f;

            if (IsDying)
            {
                m_DeathTime = m_DeathTime.Add(gameTime.ElapsedGameTime);
                // Milliseconds is only the millisecond part of the TimeSpan (0-999), not the total
                // elapsed time.
                if (m_DeathTime.Milliseconds > 250)
                {
                    IsAlive = false;
                }
            }
        }

        internal void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            if (IsAlive)
            {
                spriteBatch.Draw(m_TextureBottom, Position, null, Color.White,
                    RotationBottom, OriginBottom, 1f, SpriteEffects.None, 0f);
                m_AnimationPlayer.PlayAnimation(m_AnimationTop);
                m_AnimationPlayer.Draw(gameTime, spriteBatch, Position, 0, SpriteEffects.None, Color.White);
                // Bar width in pixels equals HealthPercent, so full health draws 100 pixels and
                // half health draws 50; the bar sits 15 pixels below the base sprite.
                spriteBatch.Draw(m_HealthTexture, new Rectangle((int)Position.X - m_HealthTexture.Width / 4,
                    (int)Position.Y + m_TextureBottom.Height / 2 + m_HealthTexture.Height / 2 + 15,
                    (int)HealthPercent, 6), new Rectangle(0, 7, m_HealthTexture.Width, 6), Color.Red);
            }
        }

        /// <summary>
        /// Creates a bounding rectangle for this object.
        /// </summary>
        /// <param name="rectangle"></param>
        /// <param name="transform"></param>
        static internal Rectangle CalculateBoundingRectangle(Rectangle rectangle, Matrix transform)
        {
            // Get all four corners in local space
            Vector2 leftTop = new Vector2(rectangle.Left, rectangle.Top);
            Vector2 rightTop = new Vector2(rectangle.Right, rectangle.Top);
            Vector2 leftBottom = new Vector2(rectangle.Left, rectangle.Bottom);
            Vector2 rightBottom = new Vector2(rectangle.Right, rectangle.Bottom);

            // Transform all four corners into work space
            Vector2.Transform(ref leftTop, ref transform, out leftTop);
            Vector2.Transform(ref rightTop, ref transform, out rightTop);
            Vector2.Transform(ref leftBottom, ref transform, out leftBottom);
            Vector2.Transform(ref rightBottom, ref transform, out rightBottom);

            // Find the min and max values
            Vector2 min = Vector2.Min(Vector2.Min(leftTop, rightTop),
                                      Vector2.Min(leftBottom, rightBottom));
            Vector2 max = Vector2.Max(Vector2.Max(leftTop, rightTop),
                                      Vector2.Max(leftBottom, rightBottom));

            // Return that as a rectangle
            return new Rectangle((int)min.X, (int)min.Y,
                                 (int)(max.X - min.X), (int)(max.Y - min.Y));
        }

        /// <summary>
        /// Applies damage to the mine and marks it as dying once its health is gone.
        /// </summary>
        /// <param name="damage">The damage being sustained</param>
        internal void LoseHealth(float damage)
        {
            // Zero or negative damage never heals, but the death check below still runs.
            if (damage > 0)
            {
                Health -= damage;
            }

            // Health may go below zero; any value at or under zero starts the dying phase.
            if (Health <= 0)
            {
                m_IsDying = true;
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets a value from 0-100 indicating the current health.
        /// </summary>
        internal float HealthPercent
        {
            // With full health at 25, health 10 gives 10 * 100 / 25 = 40.
            get { return m_Health * 100 / m_MaxHealth; }
        }

        /// <summary>
        /// Gets or sets the current health.
        /// </summary>
        internal float Health
        {
            get { return m_Health; }
            set { m_Health = value; }
        }

        /// <summary>
        /// Gets a rectangle indicating the area around the object used for collision
        /// detection.
        /// </summary>
        internal Rectangle BoundingRectangle
        {
            get
            {
                // Centres on the origin, rotates, then moves to world position; the box is the
                // axis-aligned hull of the rotated sprite, so it grows as the mine turns.
                Matrix worldTransform =
                    Matrix.CreateTranslation(new Vector3(-OriginBottom, 0.0f)) *
                    Matrix.CreateRotationZ(RotationBottom) *
                    Matrix.CreateTranslation(new Vector3(Position, 0.0f));
                return CalculateBoundingRectangle(new Rectangle(0, 0, m_TextureBottom.Width, m_TextureBottom.Height), worldTransform);
            }
        }

        public Rectangle ExplosionRectangle
        {
            get
            {
                // 300 by 300 square centred on the mine position.
                return new Rectangle((int)this.Position.X - 150, (int)this.Position.Y - 150, 300, 300);
            }
        }

        /// <summary>
        /// Indicates whether the mine has begun its death.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Method cannot be set to a static class due to limitations applied.")]
        internal bool HasBegunDeath
        {
            get { return m_HasBegunDeath; }
            set { m_HasBegunDeath = value; }
        }

        /// <summary>
        /// Gets or sets the color of this mine.
        /// </summary>
        internal Color Color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        /// <summary>
        /// Gets the center of the image.
        /// </summary>
        internal Vector2 OriginBottom
        {
            get
            {
                // Zero is used to mean "not computed yet" and the origin is cached after the first
                // read; it needs the texture to be loaded.
                if (m_OriginBottom == Vector2.Zero)
                {
                    // Integer division: a 31-pixel-wide sprite gives an origin X of 15.
                    m_OriginBottom = new Vector2(Width / 2, Height / 2);
                }
                return m_OriginBottom;
            }
        }

        /// <summary>
        /// Gets the center of the image.
        /// </summary>
        internal Vector2 OriginTop
        {
            get
            {
                return m_OriginTop;
            }
        }

        /// <summary>
        /// Gets the position of the mine in world space.
        /// </summary>
        internal Vector2 Position
        {
            get { return new Vector2(m_PosX, m_PosY); }
        }

        /// <summary>
        /// Gets the image color data.
        /// </summary>
        internal Color[] ColorData
        {
            get
            {
                if (m_ColorData == null)
                {
                    // Cached on first read from the bottom texture, so later texture swaps are not
                    // reflected.
                    m_ColorData = new Color[Width * Height];
                    if (m_TextureBottom != null)
                    {
                        m_TextureBottom.GetData<Color>(m_ColorData);
                    }
                }
                return m_ColorData;
            }
        }

        /// <summary>
        /// Gets the height of the mine image.
        /// </summary>
        internal int Height
        {
            get { return m_TextureBottom.Height; }
        }

        /// <summary>
        /// Gets the width of the mine image.
        /// </summary>
        internal int Width
        {
            get { return m_TextureBottom.Width; }
        }

        /// <summary>
        /// Gets or sets the rotation of the mine's bottom part.
        /// </summary>
        internal float RotationBottom
        {
            get { return m_RotationBottom; }
            set { m_RotationBottom = value; }
        }

        /// <summary>
        /// Indicates whether or not this mine is dying.
        /// </summary>
        internal bool IsDying
        {
            get { return m_IsDying; }
            set {  m_IsDying = value;}
        }

        /// <summary>
        /// Gets or sets the rotation of the mine's top part.
        /// </summary>
        internal float RotationTop
        {
            get { return m_RotationTop; }
            set { m_RotationTop = value; }
        }

        /// <summary>
        /// Indicates whether or not this mine is alive; when it is not, it should no longer
        /// be drawn.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "value")]
        internal bool IsAlive
        {
            get { return m_IsAlive; }
            set { m_IsAlive = value; }
        }

        /// <summary>
        /// Retrieves the explosion sound.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Method cannot be set to a static class due to limitations applied.")]
        internal SoundEffect ExplosionSound
        {
            get { return SoundContentManager.MineExplosionSound; }
        }
        #endregion
    }
}
