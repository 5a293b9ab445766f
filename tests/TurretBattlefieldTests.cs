/*
 * Drives a fresh GameMain through scripted sessions with simulated gamepads and asserts on its
 * menus, sign-in state, matches and the Guide. Each test passes Run an iterator, and Driver.Run
 * resumes it after each yield, so any assert that follows a yield sees the game after that input
 * or wait. Yielded numbers let frames pass. Tap, Hold and Release results are pad input. Yielded
 * iterators such as SignIn, Open, UntilPlaying and UntilPostGame run as nested steps. Menu state
 * is read through the private MenuList, and most scripts begin by signing in pad 0 to reach the
 * main menu.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Turret_Battlefield_Reloaded;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Every test here touches static state such as Gamer.SignedInGamers and Guide.IsTrialMode, so
    /// they share the xUnit "Games" collection, which keeps them from running in parallel with each
    /// other.
    /// </summary>
    [Collection("Games")]
    public class TurretBattlefieldTests
    {
        static List<SetupMenu> Menus(GameMain game)
        {
            // Reads the game's MenuList member by name, so renaming that field breaks every menu
            // helper below.
            return Driver.Field<List<SetupMenu>>(game, "MenuList");
        }

        static SetupMenu VisibleMenu(GameMain game)
        {
            // Returns null when no menu is shown; the pause test relies on that null to prove play
            // has resumed.
            return Menus(game).FirstOrDefault(m => m.IsVisible);
        }

        static string Selected(GameMain game)
        {
            // Single also checks that exactly one item is selected and throws on zero or on two;
            // it throws as well when VisibleMenu returns null.
            return VisibleMenu(game).ItemList.Single(i => i.IsSelected).Text;
        }

        /// <summary>An ordinary A press, held 20 frames: the stand-in signs Player1 in once A is up.</summary>
        static IEnumerable<object> SignIn(Driver pads)
        {
            // The first test checks NeedsSignIn after this same 10-frame wait, so the press lands
            // while sign-in is still pending.
            yield return 10;
            yield return pads[0].Tap(Pad.A, 20);
        }

        /// <summary>From the main menu, opens a main menu item and then one of its items.</summary>
        static IEnumerable<object> Open(Driver pads, int mainDowns, int itemDowns)
        {
            // Counts Downs from each menu's first item. For example, Open(pads, 0, 2) opens Single
            // Player and then goes Tournament, Meteor Defense, Quick Match, while Open(pads, 1, 0)
            // opens Multiplayer's first item, Skirmish.
            for (int i = 0; i < mainDowns; i++)
                yield return pads[0].Tap(Pad.Down);
            yield return pads[0].Tap(Pad.A);
            for (int i = 0; i < itemDowns; i++)
                yield return pads[0].Tap(Pad.Down);
            yield return pads[0].Tap(Pad.A);
        }

        static IEnumerable<object> UntilPlaying(GameMain game)
        {
            // Polls once a frame with no limit, so a match that never starts keeps the script
            // here. It also needs a non-null ActiveGame.
            while (!game.ActiveGame.IsInGame)
                yield return 1;
        }

        static IEnumerable<object> Hold(Pad pad, int button, int frames)
        {
            // The release is yielded rather than just called, so the frame on which it takes
            // effect also passes before the caller continues.
            pad.Hold(button);
            yield return frames;
            yield return pad.Release(button);
        }

        static IEnumerable<object> UntilPostGame(GameMain game)
        {
            // Same one-frame polling as UntilPlaying, here waiting for the match to reach its
            // post-game screen.
            while (game.ActiveGame.GameState != GameState.PostGame)
                yield return 1;
        }

        static void Run(Func<GameMain, Driver, IEnumerable<object>> script)
        {
            // Each run gets a new GameMain, but static XNA state such as signed-in gamers carries
            // over between tests.
            GameMain game = new GameMain();
            Driver.Run(game, pads => script(game, pads));
        }

        [Fact]
        public void SignsInWithAToTheMainMenuAndBackExits()
        {
            bool ranOn = false;
            Run(Script);
            // ranOn stays false only if Back on the main menu ends the run before the script
            // resumes after its 100-frame wait.
            Assert.False(ranOn);

            IEnumerable<object> Script(GameMain game, Driver pads)
            {
                yield return 10;
                Assert.True(game.NeedsSignIn);
                Assert.Null(Gamer.SignedInGamers[PlayerIndex.One]);
                yield return SignIn(pads);
                Assert.False(game.NeedsSignIn);
                Assert.Equal(PlayerIndex.One, game.LeftPlayer.PlayerIndex);
                Assert.Equal("Player1", Gamer.SignedInGamers[PlayerIndex.One].Gamertag);
                // Purchase is the last item while in trial mode; the purchase test shows Credits
                // taking its place.
                Assert.Equal(new[] { "Single Player", "Multiplayer", "Help", "Settings", "Purchase" },
                    VisibleMenu(game).ItemList.Select(i => i.Text));
                yield return pads[0].Tap(Pad.Back);
                yield return 100;
                ranOn = true;
            }
        }

        [Fact]
        public void MenusMoveOpenAndGoBack()
        {
            Run(Script);

            IEnumerable<object> Script(GameMain game, Driver pads)
            {
                yield return SignIn(pads);
                yield return pads[0].Tap(Pad.Down);
                Assert.Equal("Multiplayer", Selected(game));
                // From Multiplayer, one Up reaches Single Player and the next wraps to the last
                // item, Purchase.
                yield return pads[0].Tap(Pad.Up);
                yield return pads[0].Tap(Pad.Up);
                Assert.Equal("Purchase", Selected(game));
                // Down from Purchase wraps back to Single Player, so this A opens the
                // single-player menu.
                yield return pads[0].Tap(Pad.Down);
                yield return pads[0].Tap(Pad.A);
                Assert.Equal(MenuType.SinglePlayer, VisibleMenu(game).Type);
                Assert.Equal(new[] { "Tournament", "Meteor Defense", "Quick Match" }, VisibleMenu(game).ItemList.Select(i => i.Text));
                yield return pads[0].Tap(Pad.B);
                Assert.Equal(MenuType.Main, VisibleMenu(game).Type);
                yield return pads[0].Tap(Pad.Down);
                yield return pads[0].Tap(Pad.A);
                Assert.Equal(MenuType.MultiPlayer, VisibleMenu(game).Type);
                yield return pads[0].Tap(Pad.B);
                Assert.Equal(MenuType.Main, VisibleMenu(game).Type);

                // An item that opens nothing leaves its menu up, still on that item.
                yield return pads[0].Tap(Pad.Down);
                yield return pads[0].Tap(Pad.Down);
                yield return pads[0].Tap(Pad.A);
                Assert.Equal(MenuType.Main, VisibleMenu(game).Type);
                Assert.Equal("Help", Selected(game));
            }
        }

        [Fact]
        public void QuickMatchIsPlayedToItsPostGameAndBack()
        {
            Run(Script);

            IEnumerable<object> Script(GameMain game, Driver pads)
            {
                Pad pad = pads[0];
                yield return SignIn(pads);
                yield return Open(pads, 0, 2);
                // Open(0, 2) selected Quick Match, the third single-player item.
                QuickMatch match = Assert.IsType<QuickMatch>(game.ActiveGame);
                TurretSelectionMenu selection = (TurretSelectionMenu)match.PreGameMenu;
                Turret first = selection.SelectedTurret;
                yield return pad.Tap(Pad.Right);
                Assert.NotSame(first, selection.SelectedTurret);
                Turret chosen = selection.SelectedTurret;
                // Confirming the highlighted turret makes that same instance the match's left
                // turret.
                yield return pad.Tap(Pad.A);
                Assert.Same(chosen, match.LeftTurret);
                yield return UntilPlaying(game);
                Turret left = match.LeftTurret, right = match.RightTurret;

                // Movement is held to 125..594.
                yield return Hold(pad, Pad.Up, 200);
                // 200 frames is enough to reach either end, so exact equality tests the clamp
                // itself.
                Assert.Equal(125, left.Position.Y);
                yield return Hold(pad, Pad.Down, 200);
                Assert.Equal(594, left.Position.Y);
                // Holds Up one frame at a time and stops as soon as Y is at or below 300.
                while (left.Position.Y > 300)
                {
                    pad.Hold(Pad.Up);
                    yield return 1;
                }
                yield return pad.Release(Pad.Up);

                // A charge of up to 25 fires small, up to 50 medium, above that large.
                (float charge, WeaponSize size)[] shots = { (0, WeaponSize.Small), (20, WeaponSize.Small), (45, WeaponSize.Medium), (70, WeaponSize.Large) };
                // Each pair is a charge to reach and the grade expected once it is reached. For
                // example, 45 stops charging at 45 or above, which is still 50 or less, so the
                // shot is Medium.
                foreach (var shot in shots)
                {
                    Bullet last = left.Bullets.LastOrDefault();
                    pad.Hold(Pad.A);
                    int frames = 0;
                    // do/while holds A for at least one frame even when the target charge is 0.
                    do
                    {
                        yield return 1;
                        frames++;
                    }
                    while (left.ChargeValue < shot.charge);
                    // One match update a frame: the charge grows by ChargeRate a frame.
                    Assert.True(left.ChargeValue <= frames * left.ChargeRate);
                    float energy = left.Energy.EnergyPoints;
                    yield return pad.Release(Pad.A);
                    // NotSame still passes when there was no earlier bullet, because last is then
                    // null.
                    Assert.NotSame(last, left.Bullets.Last());
                    Assert.Equal(shot.size, left.Bullets.Last().BulletGrade);
                    Assert.True(left.Energy.EnergyPoints < energy);
                }
                // Waits for the four shots to land and checks that together they take the right
                // turret to exactly 80.
                while (right.Health.HealthPoints > 80)
                    yield return 1;
                Assert.Equal(80, right.Health.HealthPoints);

                // A large, animated shot can be tested for a hit before it is first drawn.
                Bullet large = new Lightning(game.Content, WeaponSize.Large, left.BarrelTipPosition, FaceDirection.Right);
                Assert.Equal(large.Width * large.Height, large.ColorData.Length);

                // A shot needs more than 5 energy.
                left.Energy.EnergyPoints = 4;
                int before = left.Bullets.Count;
                yield return pad.Tap(Pad.A, 1);
                Assert.Equal(before, left.Bullets.Count);

                while (!right.IsDead)
                {
                    // Refills energy before every shot, so the loop ends only when the right
                    // turret dies.
                    left.Energy.EnergyPoints = 150;
                    yield return pad.Tap(Pad.A, 1);
                }
                yield return UntilPostGame(game);
                // Reads the match's private post-game menu by name.
                PostGameMenu stats = Driver.Field<PostGameMenu>(match, "m_PostGameMenu");
                Stat dealt = stats.StatManager[0].Stats.First(s => s.StatType == StatType.DamageDealt);
                // The right turret lost all its health, so the left player's damage dealt must be
                // at least 100.
                Assert.True(Convert.ToInt32(dealt.Value) >= 100);
                yield return pad.Tap(Pad.A);
                // A on the post-game screen ends the match and resets the main menu to its first
                // item.
                Assert.Null(game.ActiveGame);
                Assert.Equal(MenuType.Main, VisibleMenu(game).Type);
                Assert.True(VisibleMenu(game).ItemList.First().IsSelected);
            }
        }
    
        [Fact]
        public void SkirmishSecondPadSignsInJoinsReadiesAndFights()
        {
            Run(Script);

            IEnumerable<object> Script(GameMain game, Driver pads)
            {
                // The pad is added before anything else, so it is pads[1] and signs in as
                // PlayerIndex.Two.
                Pad second = pads.AddPad();
                yield return SignIn(pads);
                yield return Open(pads, 1, 0);
                Skirmish match = Assert.IsType<Skirmish>(game.ActiveGame);
                // The first Start only signs the second pad in; RightPlayer is set only by the
                // second Start, which joins the match.
                yield return second.Tap(Pad.Start);
                Assert.NotNull(Gamer.SignedInGamers[PlayerIndex.Two]);
                Assert.Null(game.RightPlayer);
                yield return second.Tap(Pad.Start);
                Assert.Equal(PlayerIndex.Two, game.RightPlayer.PlayerIndex);
                Assert.Equal(PlayerIndex.Two, match.RightPlayerIndex);
                SplitTurretSelectionMenu selection = (SplitTurretSelectionMenu)match.PreGameMenu;
                // A readies the left player and B takes that back.
                yield return pads[0].Tap(Pad.A);
                Assert.True(selection.IsLeftPlayerReady);
                yield return pads[0].Tap(Pad.B);
                Assert.False(selection.IsLeftPlayerReady);
                yield return second.Tap(Pad.A);
                // Once both players are ready, the match goes straight to FadingOut with no extra
                // frame.
                yield return pads[0].Tap(Pad.A);
                Assert.Equal(GameState.FadingOut, match.GameState);
                yield return UntilPlaying(game);
                yield return second.Tap(Pad.A, 1);
                // Falcon's fire animation does not loop: once it has played the barrel is idle.
                Assert.Same(match.RightTurret.m_BarrelIdleAnimation, match.RightTurret.BarrelAnimation);
                while (match.LeftTurret.Health.HealthPoints == 100)
                    yield return 1;
                // A single Falcon hit costs 5: 100 becomes 95.
                Assert.Equal(95, match.LeftTurret.Health.HealthPoints);
                // Leaves the left turret at 5 health, so the next 5-point hit kills it.
                match.LeftTurret.Health.LoseHealth(90);
                yield return second.Tap(Pad.A, 1);
                yield return UntilPostGame(game);
                Assert.True(match.LeftTurret.IsDead);
            }
        }

        [Fact]
        public void ASecondPadSignsInAsTheHostAndTheFirstPadReadiesOnlyOnceItJoins()
        {
            Run(Script);

            IEnumerable<object> Script(GameMain game, Driver pads)
            {
                Pad host = pads.AddPad();
                // Pad 0 stays idle, so the host's A signs in Player2 as the left player while
                // PlayerIndex.One remains empty.
                yield return 10;
                yield return host.Tap(Pad.A, 20);
                Assert.Equal(PlayerIndex.Two, game.LeftPlayer.PlayerIndex);
                Assert.Equal("Player2", Gamer.SignedInGamers[PlayerIndex.Two].Gamertag);
                Assert.Null(Gamer.SignedInGamers[PlayerIndex.One]);
                Assert.Equal(MenuType.Main, VisibleMenu(game).Type);
                // Down, then A opens Multiplayer, and the second A opens its first item, Skirmish.
                yield return host.Tap(Pad.Down);
                yield return host.Tap(Pad.A);
                yield return host.Tap(Pad.A);
                Skirmish match = Assert.IsType<Skirmish>(game.ActiveGame);
                SplitTurretSelectionMenu selection = (SplitTurretSelectionMenu)match.PreGameMenu;
                // Pad 0 is not yet signed in or joined, so its A must not ready the right side.
                yield return pads[0].Tap(Pad.A);
                Assert.False(selection.IsRightPlayerReady);
                // As in the skirmish test, the first Start signs in and the second joins, giving
                // the right side PlayerIndex.One.
                yield return pads[0].Tap(Pad.Start);
                Assert.Equal("Player1", Gamer.SignedInGamers[PlayerIndex.One].Gamertag);
                Assert.Null(game.RightPlayer);
                yield return pads[0].Tap(Pad.Start);
                Assert.Equal(PlayerIndex.One, match.RightPlayerIndex);
                // Both sides ready up, which starts the match.
                yield return host.Tap(Pad.A);
                yield return pads[0].Tap(Pad.A);
                yield return UntilPlaying(game);
            }
        }

        [Theory]
        [InlineData(0, typeof(Tournament))]
        [InlineData(1, typeof(MeteorDefense))]
        public void SinglePlayerModeOpensTurretSelectionAndLeaveGameReturns(int item, Type mode)
        {
            Run(Script);

            IEnumerable<object> Script(GameMain game, Driver pads)
            {
                yield return SignIn(pads);
                yield return Open(pads, 0, item);
                Assert.IsType(mode, game.ActiveGame);
                Assert.IsType<TurretSelectionMenu>(game.ActiveGame.PreGameMenu);
                // Start during turret selection opens the pause menu, which has Return to Game
                // selected.
                yield return pads[0].Tap(Pad.Start);
                Assert.Equal(MenuType.Pause, VisibleMenu(game).Type);
                // Two Ups from that first item reach Leave Game.
                yield return pads[0].Tap(Pad.Up);
                yield return pads[0].Tap(Pad.Up);
                Assert.Equal("Leave Game", Selected(game));
                yield return pads[0].Tap(Pad.A);
                Assert.Null(game.ActiveGame);
                Assert.Equal(MenuType.Main, VisibleMenu(game).Type);
            }
        }

        [Fact]
        public void PauseMenuResumesAndTheGuidePauses()
        {
            Run(Script);

            IEnumerable<object> Script(GameMain game, Driver pads)
            {
                Pad pad = pads[0];
                yield return SignIn(pads);
                yield return Open(pads, 0, 2);
                // Takes the first turret, as no Right is pressed.
                yield return pad.Tap(Pad.A);
                yield return UntilPlaying(game);
                Turret left = game.ActiveGame.LeftTurret;
                yield return pad.Hold(Pad.A);
                yield return pad.Tap(Pad.Start);
                Assert.Equal(MenuType.Pause, VisibleMenu(game).Type);
                Assert.Equal("Return to Game", Selected(game));
                // A released while paused fires nothing, and A on "Return to Game" only resumes:
                // held on, it charges a shot that its release fires.
                yield return pad.Release(Pad.A);
                Assert.Equal(MenuType.Pause, VisibleMenu(game).Type);
                Assert.Empty(left.Bullets);
                yield return pad.Hold(Pad.A);
                Assert.Null(VisibleMenu(game));
                Assert.Empty(left.Bullets);
                yield return pad.Release(Pad.A);
                Assert.Single(left.Bullets);
                // Pauses and then resumes, leaving no menu up.
                yield return pad.Tap(Pad.Start);
                yield return pad.Tap(Pad.Start);
                Assert.Null(VisibleMenu(game));
                // Opening the Guide also makes the game show its pause menu, and that menu stays
                // up after the Guide closes.
                yield return pad.Tap(Pad.Guide);
                Assert.True(Guide.IsVisible);
                Assert.Equal(MenuType.Pause, VisibleMenu(game).Type);
                yield return pad.Tap(Pad.Guide);
                Assert.False(Guide.IsVisible);
                // Two Ups from Return to Game reach Leave Game.
                yield return pad.Tap(Pad.Up);
                yield return pad.Tap(Pad.Up);
                yield return pad.Tap(Pad.A);
                Assert.Null(game.ActiveGame);
                Assert.Equal(MenuType.Main, VisibleMenu(game).Type);
            }
        }

        [Fact]
        public void PurchaseOpensTheMarketplaceAndStaysInTrialUntilBought()
        {
            // The finally block puts the static trial flag back even when an assert fails, so
            // later tests still start in trial mode.
            try
            {
                Run(Script);
            }
            finally
            {
                Guide.IsTrialMode = true;
            }

            IEnumerable<object> Script(GameMain game, Driver pads)
            {
                yield return SignIn(pads);
                // Four Downs go from Single Player to Purchase.
                for (int i = 0; i < 4; i++)
                    yield return pads[0].Tap(Pad.Down);
                pads[0].Hold(Pad.A);
                // A stays held until the Guide opens for the purchase, and its release is followed
                // by the Guide being closed again.
                while (!Guide.IsVisible)
                    yield return 1;
                yield return pads[0].Release(Pad.A);
                Assert.False(Guide.IsVisible);
                Assert.True(Guide.IsTrialMode);
                Assert.Equal("Purchase", VisibleMenu(game).ItemList.Last().Text);
                // Clearing the flag stands for a completed purchase, and two frames later Credits
                // has replaced Purchase as the last item.
                Guide.IsTrialMode = false;
                yield return 2;
                Assert.Equal("Credits", VisibleMenu(game).ItemList.Last().Text);
            }
        }
    }
}
