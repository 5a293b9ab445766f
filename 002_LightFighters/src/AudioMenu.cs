using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Light_Fighters
{
    /// <summary>
    /// Extention of Setup Menu with songname,artist, artwork, remaining time, and web link info
    /// </summary>
    class AudioMenu : SetupMenu
    {  
        /// <summary>
        /// Artwork position
        /// </summary>
        internal Vector2 m_ArtworkPosition = new Vector2(500, 165);

        /// <summary>
        /// Artist name position
        /// </summary>
        internal Vector2 m_ArtistNamePosition = new Vector2(370, 465);

        /// <summary>
        /// Remaining song time position
        /// </summary>
        internal Vector2 m_TimeRemainingPosition = new Vector2(857, 465);

        /// <summary>
        /// Music website link position
        /// </summary>
        internal Vector2 m_WebLinkPosition = new Vector2(650, 495);

        /// <summary>
        /// Song name position
        /// </summary>
        internal Vector2 m_SongNamePosition = new Vector2(370, 495);

        /// <summary>
        /// Purple color for displaying
        /// </summary>
        internal Color m_PurpleColor = Color.FromNonPremultiplied(178, 0, 255, 255);

        /// <summary>
        /// Prep data and textures
        /// </summary>
        /// <param name="position">Vector2 position of image</param>
        /// <param name="texturePath">Texture path for texture location</param>
        /// <param name="glowTexturePath">Texture path for glow texture location</param>
        /// <param name="title">Menu title</param>
        internal AudioMenu(Vector2 position, Texture2D texturePath, Texture2D glowTexturePath, string title)
            : base(position, texturePath, glowTexturePath, title)
        {
        }

        /// <summary>
        /// Main function for drawing the AudioMenu setup menu
        /// </summary>
        /// <param name="gameTime">gameColor managed time</param>
        /// <param name="spriteBatch">Pre-initalized spritebatch object</param>
        /// <param name="alphaSeed">Sprite Alpha value to initialize to</param>
        internal override void Draw(GameTime gameTime, SpriteBatch spriteBatch, int alphaSeed)
        {
            //Draw album artwork
            spriteBatch.Draw(GameMain.AudioManager.AlbumArtwork, this.m_ArtworkPosition, Color.White);
            //Draw artist name
            spriteBatch.DrawString(FontContentManager.AudioFont,
                GameMain.AudioManager.ArtistName,
                this.m_ArtistNamePosition,
                this.m_PurpleColor);
            //Draw song / album name
            spriteBatch.DrawString(FontContentManager.AudioFont,
                string.Format("{0} - {1}", GameMain.AudioManager.SongName, GameMain.AudioManager.AlbumName),
                this.m_SongNamePosition,
                this.m_PurpleColor);
            //Draw audio website link
            spriteBatch.DrawString(FontContentManager.URLFont,
                string.Format("{0}", GameMain.AudioManager.WebLink),
                this.m_WebLinkPosition,
                this.m_PurpleColor);
            //Draw remaining time for song
            spriteBatch.DrawString(FontContentManager.AudioFont,
                GameMain.AudioManager.RemainingTime,
                this.m_TimeRemainingPosition,
                this.m_PurpleColor);

            // The base setup menu is drawn after the audio details, so under a deferred or
            // immediate sprite sort it lands on top of them wherever the two overlap. Moving this
            // call to the top of the method would put the artwork and text above the menu instead.
            // Only the base menu receives alphaSeed. The artwork is drawn with Color.White and the
            // text with the opaque purple no matter what alphaSeed is, so they stay fully visible
            // while the menu fades.
            base.Draw(gameTime, spriteBatch, alphaSeed);
        }
    }
}
