using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Turret_Battlefield_Reloaded;
using Xunit;

namespace Tests
{
    [Collection("Games")]
    public class TurretBattlefieldTests
    {
        static GameMain NewGame()
        {
            GameMain game = new GameMain();
            return game;
        }

        static List<SetupMenu> Menus(GameMain game)
        {
            return Driver.Field<List<SetupMenu>>(game, "MenuList");
        }

        static SetupMenu VisibleMenu(GameMain game)
        {
            return Menus(game).First(m => m.IsVisible);
        }

        [Fact]
        public void StartsAndSignsInWithAToTheMainMenu()
        {
            GameMain game = NewGame();
            Driver.Run(game, Script);

            IEnumerable<int> Script(Driver pads)
            {
                yield return 10;
                Assert.True(game.NeedsSignIn);
                Assert.Null(Gamer.SignedInGamers[PlayerIndex.One]);
                // A short press: the stand-in signs in on the next update, and a held A would
                // then also choose the first menu item.
                yield return pads[0].Tap(Pad.A, 1);
                Assert.False(game.NeedsSignIn);
                Assert.Equal(PlayerIndex.One, game.LeftPlayer.PlayerIndex);
                Assert.Equal("Player1", Gamer.SignedInGamers[PlayerIndex.One].Gamertag);
                Assert.Equal(new[] { "Single Player", "Multiplayer", "Help", "Settings", "Purchase" },
                    VisibleMenu(game).ItemList.Select(i => i.Text));
            }
        }
    }
}
