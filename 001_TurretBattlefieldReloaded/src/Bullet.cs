#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
#endregion

namespace Turret_Battlefield_Reloaded
{
    /// <summary>
    /// Parent Bullet / Base class for all bullets
    /// </summary>
    public abstract class Bullet
    {
        /// <summary>
        /// Stays null until ColorData is first read; after that the array is cached for the life of
        /// the bullet.
        /// </summary>
        private Color[] m_ColorData = null;
        private Vector2 m_Position;

        private Texture2D m_Texture;

        private Turret m_HostTurret;

        private float m_Velocity;
        private AnimationPlayer m_AnimationPlayer;

        private Animation m_Animation;

        private WeaponSize m_BulletGrade;
        private float m_Damage;

        private FaceDirection m_Direction;
        private int m_RequiredEnergy;

        /// <summary>
        /// Starts true; Update clears it once the bullet leaves the horizontal range.
        /// </summary>
        private bool m_IsAlive = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="Bullet"/> class.
        /// </summary>
        /// <param name="size">The size.</param>
        /// <param name="direction">The direction.</param>
        public Bullet(WeaponSize size, FaceDirection direction)
        {
            Direction = direction;
            m_ColorData = null;
            m_BulletGrade = size;

            m_AnimationPlayer = new AnimationPlayer();

            // Every bullet starts with 5 damage and a cost of 5 energy; subclasses or callers must
            // set other values themselves.
            m_Damage = 5;
            m_RequiredEnergy = 5;
        }

        /// <summary>
        /// Sets the default position.
        /// </summary>
        /// <param name="position">The position.</param>
        public void SetDefaultPosition(Vector2 position)
        {
            // If the bullet is facing left we move it to the left
            // so it appears to shoot from the correct position
            if (Direction == FaceDirection.Left)
            {
                // A left-facing bullet is shifted back by its own width, so its right edge starts
                // at the barrel. Width needs the texture or animation to be loaded before this is
                // called.
                Position = new Vector2(position.X - Width, position.Y);
            }
            else
            {
                Position = position;
            }
        }

        /// <summary>
        /// Loads the content.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <param name="texturePath">The texture path.</param>
        /// <param name="animationPath">The animation path.</param>
        public void LoadContent(ContentManager content, string texturePath, string animationPath)
        {
            // Small and medium bullets use a still texture; an empty or null path makes the bullet
            // animated instead, with 35 by 35 frames at 0.05 s each. Only one of the two is ever
            // loaded.
            if (texturePath != null && texturePath.Length > 0)
            {
                m_Texture = content.Load<Texture2D>(texturePath);
            }
            else
            {
                m_Animation = new Animation(content.Load<Texture2D>(animationPath), 0.05f, true, 35, 35);
            }
        }

        /// <summary>
        /// Updates the specified game time.
        /// </summary>
        /// <param name="gameTime">The game time.</param>
        public void Update(GameTime gameTime)
        {
            float x = 0;
            float y = 0;

            // Bullets only move sideways; Y never changes after the bullet is placed.
            y = Position.Y;

            if (m_Direction == FaceDirection.Right)
            {
                // Velocity is added once per Update call, not scaled by elapsed time, so speed
                // depends on the update rate. For example, 6.5 per update at 60 updates a second
                // is 390 units a second.
                x = Position.X + Velocity;
            }
            else
            {
                x = Position.X - Velocity;
            }

            Position = new Vector2(x, y);

            // If the bullet has traveled close to the edge of the window
            // we kill it
            if (Position.X > 1380 || Position.X < -100)
            {
                IsAlive = false;
            }
        }

        /// <summary>
        /// Draws the specified game time.
        /// </summary>
        /// <param name="gameTime">The game time.</param>
        public virtual void Draw(GameTime gameTime, SpriteBatch spriteBatch, int alphaSeed)
        {
            if (m_Texture != null)
            {
                spriteBatch.Draw(m_Texture, m_Position, Color.White);
            }
            else
            {
                // PlayAnimation does not restart when the animation is already playing, so calling
                // it on every frame is harmless.
                m_AnimationPlayer.PlayAnimation(m_Animation);
                m_AnimationPlayer.Draw(gameTime, spriteBatch, Position, 0.0f, SpriteEffects.None, Color.White);
            }
        }

        #region Properties

        #region Easy Access Getters & Setters

        /// <summary>
        /// Gets the color data.
        /// </summary>
        /// <value>
        /// The color data.
        /// </value>
        public Color[] ColorData
        {
            get
            {
                // Method obtains color pixel data once per bullet
                if (m_ColorData == null)
                {
                    // Sized to a single frame, so an animated bullet is tested against its frame
                    // rectangle rather than the whole sprite sheet.
                    m_ColorData = new Color[Width * Height];

                    if (Texture != null)
                    {
                        Texture.GetData<Color>(m_ColorData);
                    }
                    else
                    {
                        // Reads the player's current frame, which is frame 0 before the first
                        // Draw. The array is cached after the first read, so later frames are
                        // never read back.
                        this.Animation.Texture.GetData<Color>(0, new Rectangle(m_AnimationPlayer.FrameIndex * Width, 0, Width, Height), m_ColorData, 0, m_ColorData.Length);
                    }
                }

                return m_ColorData;
            }
        }

        /// <summary>
        /// Gets or sets the position.
        /// </summary>
        /// <value>
        /// The position.
        /// </value>
        public Vector2 Position
        {
            get { return m_Position; }
            set { m_Position = value; }
        }

        /// <summary>
        /// Gets the velocity.
        /// </summary>
        /// <value>
        /// The velocity.
        /// </value>
        public virtual float Velocity
        {
            // The base speed is 0.2 per update; the laser subclasses override it by bullet size.
            get { return 0.2f; }
        }

        /// <summary>
        /// Gets the host turret.
        /// </summary>
        /// <value>
        /// The host turret.
        /// </value>
        public Turret HostTurret
        {
            get { return m_HostTurret; }
            internal set { m_HostTurret = value; }
        }

        /// <summary>
        /// Gets or sets the texture.
        /// </summary>
        /// <value>
        /// The texture.
        /// </value>
        public Texture2D Texture
        {
            get { return m_Texture; }
            set { m_Texture = value; }
        }

        /// <summary>
        /// Gets or sets the animation.
        /// </summary>
        /// <value>
        /// The animation.
        /// </value>
        public Animation Animation
        {
            get { return m_Animation; }
            set { m_Animation = value; }
        }

        /// <summary>
        /// Gets or sets the size of the bullet.
        /// </summary>
        /// <value>
        /// The size of the bullet.
        /// </value>
        public WeaponSize BulletGrade
        {
            get { return m_BulletGrade; }
            set { m_BulletGrade = value; }
        }

        /// <summary>
        /// Gets or sets the damage.
        /// </summary>
        /// <value>
        /// The damage.
        /// </value>
        public float Damage
        {
            get { return m_Damage; }
            set { m_Damage = value; }
        }

        /// <summary>
        /// Gets or sets the direction.
        /// </summary>
        /// <value>
        /// The direction.
        /// </value>
        public FaceDirection Direction
        {
            get { return m_Direction; }
            set { m_Direction = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is alive.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is alive; otherwise, <c>false</c>.
        /// </value>
        public bool IsAlive
        {
            get { return m_IsAlive; }
            set { m_IsAlive = value; }
        }

        /// <summary>
        /// Gets the bounding rectangle.
        /// </summary>
        /// <value>
        /// The bounding rectangle.
        /// </value>
        public Rectangle BoundingRectangle
        {
            get
            {
                // Position is cut to whole numbers, so the box can sit up to one unit away from
                // where the bullet is drawn.
                return new Rectangle((int)Position.X, (int)Position.Y, this.Width, this.Height);
            }
        }

        /// <summary>
        /// Gets the height.
        /// </summary>
        /// <value>
        /// The height.
        /// </value>
        public int Height
        {
            get
            {
                if (Texture != null)
                    return Texture.Height;
                else
                    return this.Animation.FrameHeight;
            }
        }

        /// <summary>
        /// Gets the width.
        /// </summary>
        /// <value>
        /// The width.
        /// </value>
        public int Width
        {
            get
            {
                if (Texture != null)
                    return Texture.Width;
                else
                    return this.Animation.FrameWidth;
            }
        }

        /// <summary>
        /// Gets or sets the required energy.
        /// </summary>
        /// <value>
        /// The required energy.
        /// </value>
        public int RequiredEnergy
        {
            get { return m_RequiredEnergy; }
            set { m_RequiredEnergy = value; }
        }

        #endregion

        #endregion
    }
}
