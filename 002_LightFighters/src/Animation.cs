/*
 * Describes one sprite-sheet animation: its texture, the seconds each frame is shown, whether it
 * loops, and the size of one frame. The frames sit side by side along the texture's width.
 * FrameCount is worked out from that width on each read instead of being stored. Texture, frame
 * time and frame size come only from the constructor, but IsLooping and the frame size can be
 * changed later.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Light_Fighters
{
    class Animation
    {
        #region Fields

        Texture2D m_Texture;
        float frameTime;
        bool isLooping;
        int m_FrameWidth, m_FrameHeight;

        #endregion

        #region Constructors

        internal Animation(Texture2D texture, float frameTime, bool isLooping, int frameWidth, int frameHeight)
        {
            m_Texture = texture;
            this.frameTime = frameTime;
            this.isLooping = isLooping;

            FrameWidth = frameWidth;
            FrameHeight = frameHeight;
        }

        #endregion

        #region Properties

        internal Texture2D Texture
        {
            get { return m_Texture; }
        }

        internal float FrameTime
        {
            get { return frameTime; }
        }

        internal bool IsLooping
        {
            get { return isLooping; }
            set { isLooping = value; }
        }

        /// <summary>
        /// Integer division drops any partial frame at the right edge. For example, a
        /// 260-pixel-wide strip with 50-pixel frames gives 5 frames. A FrameWidth of zero makes
        /// this throw DivideByZeroException.
        /// </summary>
        internal int FrameCount
        {
            get { return Texture.Width / FrameWidth; }
        }

        /// <summary>
        /// The width of a single frame
        /// </summary>
        internal int FrameWidth
        {
            get { return m_FrameWidth; }
            set { m_FrameWidth = value; }
        }

        /// <summary>
        /// The height of a single frame
        /// </summary>
        internal int FrameHeight
        {
            get { return m_FrameHeight; }
            set { m_FrameHeight = value; }
        }

        #endregion
    }
}
