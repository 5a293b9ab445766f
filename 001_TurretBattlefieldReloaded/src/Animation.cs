using Microsoft.Xna.Framework.Graphics;

namespace Turret_Battlefield_Reloaded
{
    /// <summary>
    /// Stores the details of how to animate something. To use an Animation,
    /// create an instance of this class, and then create one or more AnimationPlayer
    /// objects. You can use a single Animation instance with multiple
    /// AnimationPlayers if you want to have many objects all animating in sync.
    /// </summary>
    public class Animation
    {
        /// <summary>
        /// All frames in the animation arranged horizontally.
        /// </summary>
        private Texture2D texture;

        /// <summary>
        /// Duration of time to show each frame.
        /// </summary>
        private float frameTime;

        /// <summary>
        /// When the end of the animation is reached, should it
        /// continue playing from the beginning?
        /// </summary>
        private bool isLooping;


        private int m_FrameWidth;
        private int m_FrameHeight;


        /// <summary>
        /// Gets all frames in the animation arranged horizontally.
        /// </summary>
        public Texture2D Texture
        {
            get
            {
                return texture;
            }
        }

        /// <summary>
        /// Duration of time to show each frame.
        /// </summary>
        public float FrameTime
        {
            get
            {
                return frameTime;
            }
        }

        /// <summary>
        /// When the end of the animation is reached, should it
        /// continue playing from the beginning?
        /// </summary>
        public bool IsLooping
        {
            get
            {
                return isLooping;
            }
            set
            {
                isLooping = value;
            }
        }

        /// <summary>
        /// Gets the number of frames in the animation.
        /// </summary>
        public int FrameCount
        {
            get
            {
                // Integer division, so leftover width narrower than a frame is dropped. A
                // FrameWidth of 0 throws.
                return Texture.Width / FrameWidth;
            }
        }

        /// <summary>
        /// Gets the width of a frame in the animation.
        /// </summary>
        public int FrameWidth
        {
            get
            {
                return m_FrameWidth ; }
            set
            {
                m_FrameWidth = value;
            }
        }

        /// <summary>
        /// Gets the height of a frame in the animation.
        /// </summary>
        public int FrameHeight
        {
            get { return m_FrameHeight ; }
            set
            {
                m_FrameHeight = value;
            }
        }



        /// <summary>
        /// Constructs a new animation.
        /// </summary>
        public Animation(Texture2D texture, float frameTime, bool isLooping, int frameWidth, int frameHeight)
        {
            this.texture = texture;
            this.frameTime = frameTime;
            this.isLooping = isLooping;
            this.FrameWidth = frameWidth;
            this.FrameHeight = frameHeight;
        }
    }
}
