using System.Collections.Generic;
using System.Linq;
using Light_Fighters;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace Tests
{
    [Collection("Games")]
    public class LightFightersTests
    {
        static List<SetupMenu> Menus(GameMain game)
        {
            return Driver.Field<List<SetupMenu>>(game, "MenuList");
        }

        static SetupMenu VisibleMenu(GameMain game)
        {
            return Menus(game).First(m => m.IsVisible);
        }

        /// <summary>Waits for the loading thread, then signs Player1 in with a short A press.</summary>
        static IEnumerable<object> SignIn(GameMain game, Driver pads)
        {
            while (!Driver.Field<bool>(game, "ContentLoaded") || !Driver.Field<bool>(game, "DidCreateMenus"))
                yield return 1;
            yield return pads[0].Tap(Pad.A, 1);
        }

        [Fact]
        public void StartsPlaysEntranceAndSignsInWithAToTheMainMenu()
        {
            GameMain game = new GameMain();
            Driver.Run(game, Script);

            IEnumerable<object> Script(Driver pads)
            {
                yield return SignIn(game, pads);
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
                Assert.Equal(PlayMode.Playlist, GameMain.AudioManager.PlayMode);
                Assert.Equal("Entrance", GameMain.AudioManager.SongName);
                Assert.False(game.NeedsSignIn);
                Assert.Equal(PlayerIndex.One, game.LeftPlayer.PlayerIndex);
                Assert.Equal("Player1", Gamer.SignedInGamers[PlayerIndex.One].Gamertag);
                Assert.Equal(new[] { "Single Player", "Multiplayer", "Galaxy Radio", "Settings & Help", "Unlock Full Game" },
                    VisibleMenu(game).ItemList.Select(i => i.Text));
            }
        }
    }
}
