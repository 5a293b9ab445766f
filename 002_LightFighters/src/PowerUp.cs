/*
 * A collectible that drifts across the screen as one of four kinds, each with its own tint,
 * animation and pickup sound. The constructor picks the tint, a bomb count for bomb pickups and a
 * start point for either a leftward or an upward path, then takes the shared animation and font
 * from the content managers. Update is called each frame to move it with a sideways wobble and to
 * flag it dead once it passes -50. Draw renders the current frame. BoundingRectangle and ColorData
 * expose the frame's bounds and pixels, and both depend on the animation set during construction.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Light_Fighters
{
    class PowerUp
    {
        private Vector2 m_Position;
        private float m_Radius = 20.0f;
        private float m_Angle = 0.0f;
        private float m_Velocity = .02f;
        private PowerUpType m_Type;
        private float m_PosX, m_PosY;
        private Color m_Color;
        private int m_Bombs;
        private bool m_IsHorizontalMovement;
        private AnimationPlayer m_AnimationPlayer;
        private Animation m_Animation;
        private double sinValue;
        private Vector2 m_Origin;
        private bool m_IsAlive = true;
        private Color[] m_ColorData;
        private SpriteFont m_DetailFont;

        internal PowerUp(PowerUpType type,bool isHorizontalMovement)
        {
            // A fresh Random per pickup supplies the bomb count and the horizontal start point.
            Random rand = new Random();
            Type = type;
            IsHorizontalMovement = isHorizontalMovement;
            switch (type)
            {
                case PowerUpType.Energy:
                    this.Color = Color.LightBlue;
                    break;
                case PowerUpType.Health:
                    this.Color = Color.Red;
                    break;
                case PowerUpType.Power:
                    this.Color = Color.Yellow;
                    break;
                case PowerUpType.Bomb:
                    this.Color = Color.White;
                    // Next has an exclusive upper bound, so a bomb pickup carries 1 or 2 bombs.
                    this.Bombs = rand.Next(1, 3);
                    break;
                default:
                    break;
            }

            m_AnimationPlayer = new AnimationPlayer();

            if (IsHorizontalMovement)
            {
                // Horizontal pickups start with x between 1500 and 2499 and y between 200 and 299,
                // then travel toward negative x.
                m_PosX = rand.Next(1500, 2500);
                m_PosY = rand.Next(200, 300);
            }
            else
            {
                // Vertical pickups always start at (550, 800) and travel toward negative y.
                m_PosX = 550;
                m_PosY = 800;
            }

            LoadContent(type);
        }
        // Loads the power-up animation and the font for the bomb count.
        private void LoadContent(PowerUpType powerType)
        {
            switch (powerType)
            {
                case PowerUpType.Energy:
                    m_Animation = MiscObjectContentManager.EnergyAnimation;
                    break;
                case PowerUpType.Health:
                    m_Animation = MiscObjectContentManager.HealthAnimation;
                    break;
                case PowerUpType.Power:
                    m_Animation = MiscObjectContentManager.PowerAnimation;
                    break;
                case PowerUpType.Bomb:
                    m_Animation = MiscObjectContentManager.BombAnimation;
                    break;
                default:
                    break;
            }
            // The font is loaded for every type but is only used to draw the bomb count.
            m_DetailFont = FontContentManager.TinyFont;
        }

        // Moves the power-up, applies sinusoidal movement across the direction of travel.
        internal void Update(GameTime gameTime)
        {
            // The phase advances by pi per second of game time, so the wobble completes one cycle
            // every two seconds with an amplitude of 8.
            sinValue += gameTime.ElapsedGameTime.TotalSeconds * MathHelper.PiOver2 * 2d;
            float sinusoidAmount = 8.0f * (float)Math.Sin(sinValue);
            if (IsHorizontalMovement)
            {
                // The offset is added to the current coordinate rather than to a fixed baseline,
                // so the cross-axis position accumulates successive offsets. The main axis moves a
                // fixed 3 units per Update call regardless of elapsed time.
                m_PosY = Position.Y + sinusoidAmount;
                m_PosX -= 3;
            }
            else
            {
                m_PosX = Position.X + sinusoidAmount;
                m_PosY -= 3;
            }

            // Either coordinate dropping below -50 marks the pickup dead. IsAlive is the only
            // signal of this, and nothing is removed here.
            if (m_PosX < -50 || m_PosY < -50)
            {
                IsAlive = false;
            }
        }
        // Draws the power-up.
        internal void Draw(SpriteBatch spriteBatch,GameTime gameTime)
        {
            m_AnimationPlayer.PlayAnimation(m_Animation);
            m_AnimationPlayer.Draw(gameTime, spriteBatch, Position, 0, SpriteEffects.None, Color.White);
            // Only bomb pickups get a nonzero count, so only they show the number, drawn 30 units
            // above the position.
            if (this.Bombs>0)
                spriteBatch.DrawString(m_DetailFont, m_Bombs.ToString(), new Vector2(this.Position.X, this.Position.Y - 30), Color.White);
        }

        // Gets the bounding rectangle of the power-up.
        internal Rectangle BoundingRectangle
        {
            get
            {
                // Translating by -Origin and then by Position centres the frame on Position. With
                // a 40 by 40 frame at (100, 200), the result is (80, 180, 40, 40). The rotation
                // term is zero.
                Matrix transformation= Matrix.CreateTranslation(new Vector3(-Origin, 0.0f)) * Matrix.CreateRotationZ(0) * Matrix.CreateTranslation(new Vector3(Position, 0.0f));
                return CalculateBoundingRectangle(new Rectangle(0, 0, Width, Height), transformation);
            }
        }

        // Returns a Rectangle enclosing the transformed rectangle.
        internal static Rectangle CalculateBoundingRectangle(Rectangle rectangle,
                                                           Matrix transform)
        {
            // Get all four corners in local space
            Vector2 leftTop = new Vector2(rectangle.Left, rectangle.Top);
            // Each corner is transformed separately and the axis-aligned box around all four is
            // taken, which also covers rotated transforms.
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

            // Return that as a rectangle
            return new Rectangle((int)min.X, (int)min.Y,
                                 (int)(max.X - min.X), (int)(max.Y - min.Y));
        }

        internal Color Color
        {
            get { return this.m_Color; }
            set { this.m_Color = value; }
        }
        // Gets the sprite origin (centre of rotation)
        internal Vector2 Origin
        {
            // The origin is cached on first read from the frame size using integer division, so a
            // 41-wide frame gives 20. Vector2.Zero serves as the not-yet-computed marker, so a
            // zero-sized frame is recomputed on every read.
            get
            {
                // If this is the first time requesting the Origin...
                if (m_Origin == Vector2.Zero)
                    // Origin is center of the power-up
                    m_Origin = new Vector2(Width / 2, Height / 2);

                // Return the Origin
                return m_Origin;
            }
        }

        internal Vector2 Position
        {
            get
            {
                return new Vector2(m_PosX, m_PosY);
            }
        }

        internal PowerUpType Type
        {
            get { return this.m_Type; }
            set { this.m_Type = value; }
        }

        // Gets the color data of the power-up. This is used for collision detection.
        internal Color[] ColorData
        {
            get
            {
                // If color data doesn't exist...
                if (m_ColorData == null)
                {
                    // The buffer is sized from the frame and filled only once from the texture
                    // region the player last drew, so later animation frames do not update it. If
                    // no source region is set yet, the buffer keeps its default colour values.
                    m_ColorData = new Color[Width * Height];
                    if (m_AnimationPlayer.Source != Rectangle.Empty)
                        m_Animation.Texture.GetData(
                            0,
                            m_AnimationPlayer.Source,
                            m_ColorData, 0, m_ColorData.Length);
                }

                return m_ColorData;
            }
        }
        // Gets the height of the power-up.
        internal int Height
        {
            // Width and Height come from the animation chosen in LoadContent, so they reflect the
            // frame size of that type's animation.
            get { return m_Animation.FrameHeight; }
        }

        // Gets the width of the power-up.
        internal int Width
        {
            get { return m_Animation.FrameWidth; }
        }

        internal float Rotation
        {
            get
            {
                // Power-ups never rotate, which matches the zero rotation used in
                // BoundingRectangle.
                return (0);
            }
        }

        internal bool IsAlive
        {
            get { return this.m_IsAlive; }
            set { this.m_IsAlive = value; }
        }

        internal int Bombs
        {
            get { return this.m_Bombs; }
            set { this.m_Bombs = value; }
        }
        internal bool IsHorizontalMovement
        {
            get { return this.m_IsHorizontalMovement; }
            set { this.m_IsHorizontalMovement = value; }
        }

        internal virtual SoundEffect Sound
        {
            get
            {
                // Power pickups, and any type not listed here, fall through to the power sound.
                if (this.Type == PowerUpType.Bomb)
                    return SoundContentManager.BombPowerUpSound;
                else if (this.Type == PowerUpType.Health)
                    return SoundContentManager.HealthPowerUpSound;
                else if (this.Type == PowerUpType.Energy)
                    return SoundContentManager.EnergyPowerUpSound;
                else return SoundContentManager.PowerPowerUpSound;
            }
        }
    }
}
