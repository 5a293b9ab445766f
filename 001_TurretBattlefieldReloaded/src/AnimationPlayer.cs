#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
#endregion

namespace Turret_Battlefield_Reloaded
{
    /// <summary>
    /// Manages the display of an animation.
    /// </summary>
    public class AnimationPlayer
    {
        Animation animation;
        Rectangle m_Source;
        Vector2 m_Origin;

        int m_FrameIndex;

        float m_Time;

        /// <summary>
        /// Draws the specified game time.
        /// </summary>
        /// <param name="gameTime">The game time.</param>
        /// <param name="spriteBatch">The sprite batch.</param>
        /// <param name="position">The position.</param>
        /// <param name="rotation">The rotation.</param>
        /// <param name="spriteEffects">The sprite effects.</param>
        /// <param name="drawColor">Color of the draw.</param>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, Vector2 position, float rotation, SpriteEffects spriteEffects, Color drawColor)
        {
            if (this.Animation != null)
            {
                // Process passing time.
                m_Time += (float)gameTime.ElapsedGameTime.TotalSeconds;
                // A long frame can step through several animation frames at once; any leftover
                // time carries over to the next Draw.
                while (m_Time > this.Animation.FrameTime)
                {
                    m_Time -= this.Animation.FrameTime;

                    // Advance the frame index 
                    if (this.Animation.IsLooping)
                    {
                        // A looping animation wraps back to frame 0; one that does not loop stops
                        // on its last frame.
                        m_FrameIndex = (m_FrameIndex + 1) % this.Animation.FrameCount;
                    }
                    else
                    {
                        m_FrameIndex = Math.Min(m_FrameIndex + 1, this.Animation.FrameCount - 1);
                    }
                }

                // Get the frame from the animation depending on the frame index.
                m_Source = new Rectangle(FrameIndex * this.Animation.FrameWidth, 0, this.Animation.FrameWidth, this.Animation.FrameHeight);

                // Draw the frame
                spriteBatch.Draw(this.Animation.Texture, position, m_Source, drawColor, rotation, Origin, 1.0f, spriteEffects,  0.0f);
            }
        }

        /// <summary>
        /// Begins or continues playback of an animation.
        /// </summary>
        /// <param name="animation">The animation.</param>
        public void PlayAnimation(Animation animation)
        {
            // If this animation is already running, do not restart it.
            if (this.Animation == animation)
                return;

            // Otherwise start as usual.
            this.animation = animation;
            m_FrameIndex = 0;
            m_Time = 0.0f;
        }

        /// <summary>
        /// Resets the animation.
        /// </summary>
        public void Reset()
        {
            // Only the frame index is reset; time already gathered toward the next frame is kept.
            m_FrameIndex = 0;
        }

        #region Properties

        #region Easy Access Getters & Setters

        internal Rectangle Source
        {
            get { return m_Source; }
            private set { m_Source = value; }
        }

        /// <summary>
        /// Gets the animation which is currently playing.
        /// </summary>
        public Animation Animation
        {
            get { return animation; }
        }

        /// <summary>
        /// Gets the current frame index.
        /// </summary>
        public int FrameIndex
        {
            get { return m_FrameIndex; }
        }

        /// <summary>
        /// Gets or sets the animation origin.
        /// </summary>
        /// <value>
        /// The origin.
        /// </value>
        public Vector2 Origin
        {
            // Always worked out from the current animation, so anything passed to the setter is
            // ignored. Reading it needs an animation to be set.
            get { return new Vector2(this.Animation.FrameWidth / 2, this.Animation.FrameHeight / 2); }
            set { m_Origin = value; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is animation over.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is animation over; otherwise, <c>false</c>.
        /// </value>
        public bool IsAnimationOver
        {
            get
            {
                // A non-looping animation is over once it stands on its last frame; a looping one
                // never ends.
                if (!animation.IsLooping && m_FrameIndex == animation.FrameCount - 1)
                    return true;
                else
                    return false;
            }
        }
        #endregion

        #endregion
    }
}
