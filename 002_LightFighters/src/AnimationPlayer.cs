using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Light_Fighters
{
    /// <summary>
    /// Plays a horizontal strip of equal-width frames and advances time inside Draw.
    /// </summary>
    class AnimationPlayer
    {
        #region Fields

        // The animation being played.
        private Animation animation;

        #endregion

        #region Constructors

        internal AnimationPlayer()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Advances the time position and draws the current frame of the animation.
        /// </summary>
        internal void Draw(GameTime gameTime, SpriteBatch spriteBatch, Vector2 position, float rotation, SpriteEffects spriteEffects, Color drawColor)
        {
            
            // With no animation set, nothing advances or draws.
            if (Animation != null)
            {
                // Process passing time.
                m_Time += (float)gameTime.ElapsedGameTime.TotalSeconds;
                // A loop rather than a single step, so a long frame gap skips several frames and
                // leftover time carries forward.
                while (m_Time > Animation.FrameTime)
                {
                    m_Time -= Animation.FrameTime;

                    // Advance the frame index; looping or clamping as appropriate.
                    if (Animation.IsLooping)
                    {
                        // Example: with 4 frames, index 3 wraps to 0.
                        m_FrameIndex = (m_FrameIndex + 1) % Animation.FrameCount;
                    }
                    else
                    {
                        // Non-looping animations stop on the last frame, FrameCount - 1.
                        m_FrameIndex = Math.Min(m_FrameIndex + 1, Animation.FrameCount - 1);
                    }
                }

                // Calculate the source rectangle of the current frame.
                Source = new Rectangle(FrameIndex * Animation.FrameWidth, 0, Animation.FrameWidth, Animation.FrameHeight);

                // Draw the current frame.
                spriteBatch.Draw(Animation.Texture, position, Source, drawColor, rotation, Origin, 1f, spriteEffects, 0f);
            }
            
        }

        /// <summary>
        /// Begins or continues playback of an animation.
        /// </summary>
        internal void PlayAnimation(Animation animation)
        {
            // If this animation is already running, do not restart it.
            if (Animation == animation)
                return;

            // Start the new animation.
            this.animation = animation;
            // Frame and clock are reset only when the animation changes, so calling this every
            // update does not restart playback.
            m_FrameIndex = 0;
            m_Time = 0.0f;
        }

        /// <summary>
        /// Resets the frame back to the first
        /// </summary>
        internal void Reset()
        {
            // Only the frame is reset; leftover time is kept.
            m_FrameIndex = 0;
        }

        #endregion

        #region Properties

        internal Rectangle Source { get { return m_Source; } private set { m_Source = value; } }

        // Gets the animation which is currently playing.
        internal Animation Animation { get { return animation; } }

        // Gets the current frame in the animation.
        internal int FrameIndex { get { return m_FrameIndex; } }

        /// <summary>
        /// Always the frame centre; the setter's value is stored but never read.
        /// </summary>
        internal Vector2 Origin { get { return new Vector2(Animation.FrameWidth / 2, Animation.FrameHeight / 2); } set { m_Origin = value; } }

        /// <summary>
        /// A non-looping animation is over once it stands on its last frame; a looping one never ends.
        /// </summary>
        internal bool IsAnimationOver { get { if (!animation.IsLooping && m_FrameIndex == animation.FrameCount - 1) return true; else return false; } }

        private Rectangle m_Source;
        private Vector2 m_Origin;
        private int m_FrameIndex;
        private float m_Time;

        #endregion

    }//END CLASS
}
