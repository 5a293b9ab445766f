/*
 * Shared helpers for the game tests, plus flow tests for the title, sign-in, menus, trial locks,
 * the help pages, Galaxy Radio, pausing, music skipping, sign-out, and the Tournament, Quick
 * Match, Skirmish and Meteor Defense modes. Run builds a new GameMain for each test, hands the
 * script to Driver.Run, and always puts Guide.IsTrialMode back on, so every test starts in trial.
 * Scripts are chained in order: SignIn waits for loading and must come first, and Open and
 * StartSinglePlayer then navigate from the main menu with its top item selected. Until re-checks
 * its condition once per yielded step. The menu, alert, viewer and pause helpers read private
 * GameMain fields by name through Driver.Field, so they return the game's live objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Light_Fighters;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Shares the "Games" collection with LightFightersMatchTests, so xUnit never runs the two
    /// classes in parallel. Both change static state such as Guide.IsTrialMode, MediaPlayer and
    /// GameMain.AudioManager.
    /// </summary>
    [Collection("Games")]
    public class LightFightersTests
    {
        /// <summary>
        /// The game's menu list, read from the private field MenuList.
        /// </summary>
        internal static List<SetupMenu> Menus(GameMain game)
        {
            return Driver.Field<List<SetupMenu>>(game, "MenuList");
        }

        internal static SetupMenu VisibleMenu(GameMain game)
        {
            // Returns null when no menu is visible, which is the state during play after a resume.
            return Menus(game).FirstOrDefault(m => m.IsVisible);
        }

        internal static SetupMenu Menu(GameMain game, MenuType type)
        {
            // First throws if the game has no menu of that type.
            return Menus(game).First(m => m.Type == type);
        }

        static string Selected(GameMain game)
        {
            // Text of the selected item in the visible menu. This throws if no menu is visible or
            // no item is selected.
            return VisibleMenu(game).ItemList.First(i => i.IsSelected).Text;
        }

        internal static List<AlertDialog> Alerts(GameMain game)
        {
            // The live alert list, so its count at any moment shows which alerts are open.
            return Driver.Field<List<AlertDialog>>(game, "m_Alerts");
        }

        internal static ScreenShotViewer Viewer(GameMain game)
        {
            return Driver.Field<ScreenShotViewer>(game, "m_ScreenShotViewer");
        }

        internal static bool IsPaused(GameMain game)
        {
            return Driver.Field<bool>(game, "m_IsPaused");
        }

        /// <summary>
        /// Waits for the loading thread, then signs Player1 in with an ordinary A press, held 20
        /// frames: the stand-in signs in once A is up.
        /// </summary>
        internal static IEnumerable<object> SignIn(GameMain game, Driver pads)
        {
            // Both loading flags are polled once per step. The A press that follows would be lost
            // if menus did not exist yet.
            while (!Driver.Field<bool>(game, "ContentLoaded") || !Driver.Field<bool>(game, "DidCreateMenus"))
                yield return 1;
            yield return pads[0].Tap(Pad.A, 20);
        }

        /// <summary>From the main menu, opens a main menu item and then one of its items.</summary>
        internal static IEnumerable<object> Open(Driver pads, int mainDowns, int itemDowns = -1)
        {
            // Taps Down mainDowns times from the top main item, then A. The default itemDowns of
            // -1 skips the second A, so only the main item opens. For example, Open(pads, 3) opens
            // Settings & Help, and Open(pads, 1, 0) opens Multiplayer and picks Skirmish.
            for (int i = 0; i < mainDowns; i++)
                yield return pads[0].Tap(Pad.Down);
            yield return pads[0].Tap(Pad.A);
            for (int i = 0; i < itemDowns; i++)
                yield return pads[0].Tap(Pad.Down);
            if (itemDowns >= 0)
                yield return pads[0].Tap(Pad.A);
        }

        /// <summary>From the main menu, starts a single player mode with fighter number fighter and waits for play.</summary>
        internal static IEnumerable<object> StartSinglePlayer(GameMain game, Driver pads, int item, int fighter = 0)
        {
            // Opens Single Player and picks item number item: the tests use 0 for Tournament, 1
            // for Meteor Defense and 2 for Quick Match. It then taps Right fighter times on the
            // fighter selection and confirms with A.
            yield return Open(pads, 0, item);
            for (int i = 0; i < fighter; i++)
                yield return pads[0].Tap(Pad.Right);
            yield return pads[0].Tap(Pad.A);
            yield return Until(() => game.ActiveGame.IsInGame);
        }

        /// <summary>
        /// Checks before yielding, so it takes no steps if done is already true. If done never
        /// becomes true, it keeps yielding without end.
        /// </summary>
        internal static IEnumerable<object> Until(Func<bool> done)
        {
            while (!done())
                yield return 1;
        }

        /// <summary>Runs a new game with a script; trial mode is on again afterwards.</summary>
        internal static void Run(Func<GameMain, Driver, IEnumerable<object>> script)
        {
            // A new GameMain for each call, so no game object carries over from one test to the
            // next.
            GameMain game = new GameMain();
            try
            {
                Driver.Run(game, pads => script(game, pads));
            }
            finally
            {
                // This is in finally, so trial mode is restored even when an assertion in the
                // script throws.
                Guide.IsTrialMode = true;
            }
        }

        /// <summary>Plays a started match until the fighter dies, and waits for the post-game.</summary>
        internal static IEnumerable<object> Kill(GameMain game, Fighter fighter)
        {
            // 1000 is far above the 100 health a fighter starts with, so a single call is enough
            // to kill it. The wait then lasts until the match reaches its post-game state.
            fighter.LoseHealth(1000, null, true, WeaponSize.Large);
            yield return Until(() => game.ActiveGame.GameState == GameState.PostGame);
        }

        /// <summary>
        /// Only the first sign-in is driven here. Everything after it checks the state of the title
        /// that follows.
        /// </summary>
        [Fact]
        public void StartsPlaysEntranceAndSignsInWithAToTheMainMenu()
        {
            Run(Script);

            IEnumerable<object> Script(GameMain game, Driver pads)
            {
                yield return SignIn(game, pads);
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
                // After sign-in, the Entrance song plays in Playlist mode.
                Assert.Equal(PlayMode.Playlist, GameMain.AudioManager.PlayMode);
                Assert.Equal("Entrance", GameMain.AudioManager.SongName);
                Assert.False(game.NeedsSignIn);
                Assert.Equal(PlayerIndex.One, game.LeftPlayer.PlayerIndex);
                Assert.Equal("Player1", Gamer.SignedInGamers[PlayerIndex.One].Gamertag);
                // In trial, the last main item is Unlock Full Game. The credits test checks that
                // this item becomes Credits once trial is off.
                Assert.Equal(new[] { "Single Player", "Multiplayer", "Galaxy Radio", "Settings & Help", "Unlock Full Game" },
                    VisibleMenu(game).ItemList.Select(i => i.Text));
            }
        }

        [Fact]
        public void MenusMoveOpenGoBackAndTheTrialExitScreenExits()
        {
            // ranOn is set only by the final line of the script. Asserting it is still false after
            // Run shows that the two Back presses ended the game before the script got that far.
            bool ranOn = false;
            Run(Script);
            Assert.False(ranOn);

            IEnumerable<object> Script(GameMain game, Driver pads)
            {
                Pad pad = pads[0];
                yield return SignIn(game, pads);
                yield return pad.Tap(Pad.Down);
                Assert.Equal("Multiplayer", Selected(game));
                yield return pad.Tap(Pad.A);
                Assert.Equal(new[] { "Skirmish", "Titan Skirmish", "Team Defense" }, VisibleMenu(game).ItemList.Select(i => i.Text));
                yield return pad.Tap(Pad.B);
                Assert.Equal(MenuType.Main, VisibleMenu(game).Type);
                yield return pad.Tap(Pad.A);
                Assert.Equal(MenuType.SinglePlayer, VisibleMenu(game).Type);
                yield return pad.Tap(Pad.B);
                yield return pad.Tap(Pad.Up);
                yield return pad.Tap(Pad.Up);
                Assert.Equal("Settings & Help", Selected(game));
                yield return pad.Tap(Pad.A);
                Assert.Equal(MenuType.Help, VisibleMenu(game).Type);
                yield return pad.Tap(Pad.B);
                // Back on the main menu in trial opens the GameModesExiting screenshot set instead
                // of exiting. B closes it and returns to the main menu.
                yield return pad.Tap(Pad.Back);
                Assert.True(Viewer(game).IsVisable);
                Assert.Equal(ScreenShotSet.GameModesExiting, Viewer(game).ScreenShotSetType);
                yield return pad.Tap(Pad.B);
                Assert.False(Viewer(game).IsVisable);
                Assert.Equal(MenuType.Main, VisibleMenu(game).Type);
                // Back opens the exit screen again, and a second Back exits. The 100-step wait
                // gives the script room to go on if the game did not stop.
                yield return pad.Tap(Pad.Back);
                yield return pad.Tap(Pad.Back);
                yield return 100;
                ranOn = true;
            }
        }

        [Fact]
        public void QuickMatchLocksTrialFightersAndIsPlayedToItsPostGame()
        {
            Run(Script);

            IEnumerable<object> Script(GameMain game, Driver pads)
            {
                Pad pad = pads[0];
                yield return SignIn(game, pads);
                // Item 2 on Single Player is Quick Match, which opens a FighterSelectionMenu
                // before play.
                yield return Open(pads, 0, 2);
                QuickMatch match = Assert.IsType<QuickMatch>(game.ActiveGame);
                FighterSelectionMenu selection = (FighterSelectionMenu)match.PreGameMenu;
                Assert.IsType<Falcon>(selection.SelectedTurret);
                yield return pad.Tap(Pad.Right);
                Assert.IsType<Banshee>(selection.SelectedTurret);
                // Banshee is locked in trial. A raises a TurretLocked alert and the match stays in
                // PreGame.
                yield return pad.Tap(Pad.A);
                Assert.Equal(AlertType.TurretLocked, Alerts(game).Single().Type);
                Assert.Equal(GameState.PreGame, match.GameState);
                yield return pad.Tap(Pad.B);
                Assert.Empty(Alerts(game));
                // Aurora, two Right taps along, is playable in trial, and choosing it starts the
                // countdown.
                yield return pad.Tap(Pad.Right);
                Assert.IsType<Aurora>(selection.SelectedTurret);
                yield return pad.Tap(Pad.A);
                Assert.IsType<Aurora>(match.LeftTurret);
                yield return Until(() => match.IsCountdown);
                yield return Until(() => match.IsInGame);
                Assert.True(match.RightTurret.IsAI);
                yield return pad.Tap(Pad.A, 1);
                Assert.NotEmpty(match.LeftTurret.Bullets);
                // Kill the computer fighter. The post-game must then name Player1 as the winner
                // and include the left fighter's stats.
                yield return Kill(game, match.RightTurret);
                Assert.Equal("Player1", match.StatsManager.Stats.First(s => s.StatType == StatType.Winner).Value);
                Assert.Contains(match.LeftTurret.StatsManager, match.PostGameStatManager);
                // A on the post-game closes the match and returns to the main menu.
                yield return pad.Tap(Pad.A);
                Assert.Null(game.ActiveGame);
                Assert.Equal(MenuType.Main, VisibleMenu(game).Type);
            }
        }
    
        [Fact]
        public void SkirmishSecondPadSignsInJoinsReadiesAndFights()
        {
            Run(Script);

            IEnumerable<object> Script(GameMain game, Driver pads)
            {
                Pad second = pads.AddPad();
                yield return SignIn(game, pads);
                yield return Open(pads, 1, 0);
                Skirmish match = Assert.IsType<Skirmish>(game.ActiveGame);
                // The first Start signs the second pad's gamer in without yet making it the right
                // player. The second Start joins it.
                yield return second.Tap(Pad.Start);
                Assert.NotNull(Gamer.SignedInGamers[PlayerIndex.Two]);
                Assert.Null(game.RightPlayer);
                yield return second.Tap(Pad.Start);
                Assert.Equal(PlayerIndex.Two, game.RightPlayer.PlayerIndex);
                Assert.Equal(PlayerIndex.Two, match.RightPlayerIndex);
                SplitFighterSelectionMenu selection = (SplitFighterSelectionMenu)match.PreGameMenu;
                // A readies the left player and B un-readies it. The match starts only after both
                // sides have readied with A.
                yield return pads[0].Tap(Pad.A);
                Assert.True(selection.IsLeftPlayerReady);
                yield return pads[0].Tap(Pad.B);
                Assert.False(selection.IsLeftPlayerReady);
                yield return second.Tap(Pad.A);
                yield return pads[0].Tap(Pad.A);
                yield return Until(() => match.IsInGame);
                float health = match.RightTurret.Health.HealthPoints;
                yield return pads[0].Tap(Pad.A, 1);
                yield return Until(() => match.RightTurret.Health.HealthPoints < health);
                yield return Kill(game, match.RightTurret);
                Assert.Equal("Player1", match.StatsManager.Stats.First(s => s.StatType == StatType.Winner).Value);
            }
        }

        /// <summary>
        /// Each row gives the main-menu Downs, the item Downs, the mode type that must start once
        /// trial is off, and the alert shown while trial is on.
        /// </summary>
        [Theory]
        [InlineData(0, 0, typeof(Tournament), AlertType.SinglePlayerGameModeLocked)]
        [InlineData(1, 1, typeof(TitanSkirmish), AlertType.MultiplayerGameModeLocked)]
        [InlineData(1, 2, typeof(TeamDefense), AlertType.MultiplayerGameModeLocked)]
        public void FullVersionModesAreLockedInTrialAndStartWhenBought(int mainDowns, int itemDowns, Type mode, AlertType locked)
        {
            Run(Script);

            IEnumerable<object> Script(GameMain game, Driver pads)
            {
                yield return SignIn(game, pads);
                yield return Open(pads, mainDowns, itemDowns);
                // In trial the mode does not start. Only the lock alert appears.
                Assert.Null(game.ActiveGame);
                Assert.Equal(locked, Alerts(game).Single().Type);
                yield return pads[0].Tap(Pad.B);
                Assert.Empty(Alerts(game));
                Guide.IsTrialMode = false;
                // After the alert is dismissed, the item Downs are tapped again before A. The test
                // relies on this to land on the same item.
                for (int i = 0; i < itemDowns; i++)
                    yield return pads[0].Tap(Pad.Down);
                yield return pads[0].Tap(Pad.A);
                Assert.IsType(mode, game.ActiveGame);
            }
        }

        [Fact]
        public void TournamentWinMovesOnAndLossRestarts()
        {
            Run(Script);

            IEnumerable<object> Script(GameMain game, Driver pads)
            {
                Guide.IsTrialMode = false;
                yield return SignIn(game, pads);
                // Item 0 is Tournament, and its first opponent is Falcon.
                yield return StartSinglePlayer(game, pads, 0);
                Tournament tournament = Assert.IsType<Tournament>(game.ActiveGame);
                Assert.IsType<Falcon>(tournament.RightTurret);
                // After a win, A moves to level 2, where the opponent is Aurora.
                yield return Kill(game, tournament.RightTurret);
                Assert.True(tournament.DidWinLastRound);
                yield return pads[0].Tap(Pad.A);
                Assert.Equal(2, tournament.CurrentLevelNumber);
                yield return Until(() => tournament.IsInGame);
                Assert.IsType<Aurora>(tournament.RightTurret);
                // After a loss, A replays level 2 with the left fighter back at full health, and
                // the level number does not change.
                yield return Kill(game, tournament.LeftTurret);
                Assert.False(tournament.DidWinLastRound);
                yield return pads[0].Tap(Pad.A);
                yield return Until(() => tournament.IsInGame);
                Assert.Equal(2, tournament.CurrentLevelNumber);
                Assert.Equal(100, tournament.LeftTurret.Health.HealthPoints);
            }
        }

        [Fact]
        public void SettingsAndHelpPagesTurnAndAudioOptionsToggle()
        {
            Run(Script);

            IEnumerable<object> Script(GameMain game, Driver pads)
            {
                Pad pad = pads[0];
                yield return SignIn(game, pads);
                // Three Downs open Settings & Help. Its first four items are screenshot pages and
                // the fifth is Audio.
                yield return Open(pads, 3);
                foreach ((int downs, ScreenShotSet set) in new[] { (0, ScreenShotSet.Controls), (1, ScreenShotSet.GameModes), (2, ScreenShotSet.Fighters), (3, ScreenShotSet.PowerUpsTips) })
                {
                    // Each pass counts its Downs from the top item. This relies on the Help menu
                    // returning with its first item selected after B closes a page.
                    for (int i = 0; i < downs; i++)
                        yield return pad.Tap(Pad.Down);
                    yield return pad.Tap(Pad.A);
                    Assert.True(Viewer(game).IsVisable);
                    Assert.Equal(set, Viewer(game).ScreenShotSetType);
                    int page = Driver.Field<int>(Viewer(game), "m_ScreenShotIndex");
                    yield return pad.Tap(Pad.Right);
                    int pages = Driver.Field<List<Microsoft.Xna.Framework.Graphics.Texture2D>>(Viewer(game), "m_ScreenShots").Count;
                    // Right moves forward one page and wraps at the end. For example, page 2 of 3
                    // goes to page 0. Left then brings back the page it started on.
                    Assert.Equal((page + 1) % pages, Driver.Field<int>(Viewer(game), "m_ScreenShotIndex"));
                    yield return pad.Tap(Pad.Left);
                    Assert.Equal(page, Driver.Field<int>(Viewer(game), "m_ScreenShotIndex"));
                    yield return pad.Tap(Pad.B);
                    Assert.False(Viewer(game).IsVisable);
                    Assert.Equal(MenuType.Help, VisibleMenu(game).Type);
                }
                // Four Downs from the top reach Audio, the fifth item.
                yield return pad.Tap(Pad.Down);
                yield return pad.Tap(Pad.Down);
                yield return pad.Tap(Pad.Down);
                yield return pad.Tap(Pad.Down);
                yield return pad.Tap(Pad.A);
                Assert.Equal(MenuType.Audio, VisibleMenu(game).Type);
                // On Audio, A on the first item toggles music and stops or restarts playback.
                // After one Down, A toggles sound effects.
                yield return pad.Tap(Pad.A);
                Assert.False(GameMain.MusicTracksOn);
                Assert.NotEqual(MediaState.Playing, MediaPlayer.State);
                yield return pad.Tap(Pad.A);
                Assert.True(GameMain.MusicTracksOn);
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
                yield return pad.Tap(Pad.Down);
                yield return pad.Tap(Pad.A);
                Assert.False(GameMain.SoundFXOn);
                yield return pad.Tap(Pad.A);
                Assert.True(GameMain.SoundFXOn);
                yield return pad.Tap(Pad.B);
                Assert.Equal(MenuType.Help, VisibleMenu(game).Type);
            }
        }

        [Fact]
        public void GalaxyRadioIsLockedInTrialAndPlaysTheAlbumsWhenBought()
        {
            Run(Script);

            IEnumerable<object> Script(GameMain game, Driver pads)
            {
                Pad pad = pads[0];
                yield return SignIn(game, pads);
                // Item 2 on the main menu is Galaxy Radio. In trial it shows a lock alert instead
                // of opening.
                yield return Open(pads, 2);
                Assert.Equal(AlertType.GalaxyRadioLocked, Alerts(game).Single().Type);
                yield return pad.Tap(Pad.B);
                Assert.Empty(Alerts(game));
                Guide.IsTrialMode = false;
                yield return Open(pads, 2);
                Assert.Equal(MenuType.GalaxyRadio, VisibleMenu(game).Type);
                // Once bought, the radio switches the player to AllAlbums mode and starts
                // playback.
                Assert.Equal(PlayMode.AllAlbums, GameMain.AudioManager.PlayMode);
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
                // Paused just after a song starts, so no song end falls between the presses.
                string first = GameMain.AudioManager.SongName;
                yield return Until(() => GameMain.AudioManager.SongName != first);
                // On the radio, A toggles between paused and playing.
                yield return pad.Tap(Pad.A);
                Assert.Equal(MediaState.Paused, MediaPlayer.State);
                yield return pad.Tap(Pad.A);
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
                yield return pad.Tap(Pad.Right);
                yield return pad.Tap(Pad.Right);
                // Skipped just after a song starts, so no song end falls between the presses.
                string song = GameMain.AudioManager.SongName;
                yield return Until(() => GameMain.AudioManager.SongName != song);
                song = GameMain.AudioManager.SongName;
                // After two Right taps, A held for 2 steps changes the song. Two Left taps and A
                // then bring back the song that was recorded.
                yield return pad.Tap(Pad.A, 2);
                Assert.NotEqual(song, GameMain.AudioManager.SongName);
                yield return pad.Tap(Pad.Left, 2);
                yield return pad.Tap(Pad.A, 2);
                Assert.Equal(song, GameMain.AudioManager.SongName);
                yield return pad.Tap(Pad.Right);
                yield return pad.Tap(Pad.Right);
                // Two more Right taps and A turn shuffle on.
                yield return pad.Tap(Pad.A);
                Assert.True(GameMain.AudioManager.IsShuffle);
                // B leaves the radio and puts the menus back on Playlist mode.
                yield return pad.Tap(Pad.B);
                Assert.Equal(MenuType.Main, VisibleMenu(game).Type);
                Assert.False(Menu(game, MenuType.GalaxyRadio).IsVisible);
                Assert.Equal(PlayMode.Playlist, GameMain.AudioManager.PlayMode);
                string selected = Selected(game);
                // Right on the main menu must leave its selection where it was.
                yield return pad.Tap(Pad.Right);
                Assert.Equal(selected, Selected(game));
            }
        }

        [Fact]
        public void UnlockFullGameOpensTheMarketplaceAndCreditsWhenBought()
        {
            Run(Script);

            IEnumerable<object> Script(GameMain game, Driver pads)
            {
                yield return SignIn(game, pads);
                // Four Downs reach Unlock Full Game. Holding A opens the guide, and releasing A
                // closes it while trial mode stays on.
                for (int i = 0; i < 4; i++)
                    yield return pads[0].Tap(Pad.Down);
                pads[0].Hold(Pad.A);
                yield return Until(() => Guide.IsVisible);
                yield return pads[0].Release(Pad.A);
                Assert.False(Guide.IsVisible);
                Assert.True(Guide.IsTrialMode);
                Assert.Equal("Unlock Full Game", Menu(game, MenuType.Main).ItemList.Last().Text);
                // Once trial is off, the last main item becomes Credits within two steps, and the
                // Up tap and A that follow open the Credits screenshots.
                Guide.IsTrialMode = false;
                yield return 2;
                Assert.Equal("Credits", Menu(game, MenuType.Main).ItemList.Last().Text);
                yield return pads[0].Tap(Pad.Up);
                yield return pads[0].Tap(Pad.A);
                Assert.True(Viewer(game).IsVisable);
                Assert.Equal(ScreenShotSet.Credits, Viewer(game).ScreenShotSetType);
            }
        }

        [Fact]
        public void PauseMenuItemsWorkAndTheGuideAndADisconnectPause()
        {
            Run(Script);

            IEnumerable<object> Script(GameMain game, Driver pads)
            {
                Pad pad = pads[0];
                yield return SignIn(game, pads);
                // Quick Match flown by Aurora, fighter index 2.
                yield return StartSinglePlayer(game, pads, 2, 2);
                Fighter aurora = Assert.IsType<Aurora>(game.ActiveGame.LeftTurret);
                yield return pad.Tap(Pad.Start);
                Assert.True(IsPaused(game));
                Assert.Equal("Return to Game", Selected(game));
                // Neither Aurora's held X weapon nor the X release fires while paused.
                float energy = aurora.Energy.EnergyPoints;
                // X is held for 20 steps while paused. This covers both the held X weapon and the
                // X release.
                yield return pad.Tap(Pad.X, 20);
                Assert.Empty(aurora.Bullets);
                Assert.Equal(energy, aurora.Energy.EnergyPoints);
                yield return pad.Tap(Pad.A);
                Assert.False(IsPaused(game));
                // Start resumes from the audio menu and from the controls page, leaving neither up.
                yield return pad.Tap(Pad.Start);
                // From the pause menu, one Down and A open Audio. Start resumes from there and
                // leaves no menu visible.
                yield return pad.Tap(Pad.Down);
                yield return pad.Tap(Pad.A);
                Assert.Equal(MenuType.Audio, VisibleMenu(game).Type);
                yield return pad.Tap(Pad.Start);
                Assert.False(IsPaused(game));
                Assert.Null(VisibleMenu(game));
                yield return pad.Tap(Pad.Start);
                yield return pad.Tap(Pad.Down);
                yield return pad.Tap(Pad.A);
                // B returns from Audio to the pause menu.
                yield return pad.Tap(Pad.B);
                Assert.Equal(MenuType.Pause, VisibleMenu(game).Type);
                // Two more Downs and A open the Controls pages over the pause menu. B closes them
                // and leaves the pause menu showing.
                yield return pad.Tap(Pad.Down);
                yield return pad.Tap(Pad.Down);
                yield return pad.Tap(Pad.A);
                Assert.Equal(ScreenShotSet.Controls, Viewer(game).ScreenShotSetType);
                Assert.True(Viewer(game).IsVisable);
                yield return pad.Tap(Pad.B);
                Assert.False(Viewer(game).IsVisable);
                Assert.Equal(MenuType.Pause, VisibleMenu(game).Type);
                yield return pad.Tap(Pad.Down);
                yield return pad.Tap(Pad.Down);
                yield return pad.Tap(Pad.A);
                // Start resumes from the Controls pages as well, leaving neither the pages nor a
                // menu up.
                yield return pad.Tap(Pad.Start);
                Assert.False(IsPaused(game));
                Assert.Null(VisibleMenu(game));
                Assert.False(Viewer(game).IsVisable);
                // Opening the guide pauses the match. Closing it leaves the match paused until
                // Start.
                yield return pad.Tap(Pad.Guide);
                Assert.True(IsPaused(game));
                yield return pad.Tap(Pad.Guide);
                yield return pad.Tap(Pad.Start);
                Assert.False(IsPaused(game));
                // Detaching the pad pauses the match within 10 steps. A newly attached pad then
                // drives the pause menu, and three Downs with A quit to the main menu.
                pad.Detach();
                yield return 10;
                Assert.True(IsPaused(game));
                Pad again = pads.AddPad();
                yield return 10;
                for (int i = 0; i < 3; i++)
                    yield return again.Tap(Pad.Down);
                yield return again.Tap(Pad.A);
                Assert.Null(game.ActiveGame);
                Assert.Equal(MenuType.Main, VisibleMenu(game).Type);
            }
        }

        [Fact]
        public void MusicAdvancesAndSkipsInMenusAndMatches()
        {
            Run(Script);

            IEnumerable<object> Script(GameMain game, Driver pads)
            {
                Pad pad = pads[0];
                yield return SignIn(game, pads);
                Assert.Equal("Entrance", GameMain.AudioManager.SongName);
                // Waits until the title music moves past Entrance, so the skip below starts from a
                // playlist song.
                yield return Until(() => GameMain.AudioManager.SongName != "Entrance");
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
                string song = GameMain.AudioManager.SongName;
                // Pushing the right stick fully right and letting it go skips to another song.
                yield return pad.Axis(Pad.RightStickX, 32767);
                yield return pad.Axis(Pad.RightStickX, 0);
                Assert.NotEqual(song, GameMain.AudioManager.SongName);
                song = GameMain.AudioManager.SongName;
                yield return Until(() => GameMain.AudioManager.SongName != song);
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
                yield return StartSinglePlayer(game, pads, 2);
                // Skipped back just after a song starts, so no song end falls inside the press.
                song = GameMain.AudioManager.SongName;
                yield return Until(() => GameMain.AudioManager.SongName != song);
                song = GameMain.AudioManager.SongName;
                // In a match, pushing the right stick fully left skips back. The new song must be
                // part of the match's SongName.
                yield return pad.Axis(Pad.RightStickX, -32768);
                yield return pad.Axis(Pad.RightStickX, 0);
                Assert.NotEqual(song, GameMain.AudioManager.SongName);
                Assert.Contains(GameMain.AudioManager.SongName, game.ActiveGame.SongName);
            }
        }

        [Fact]
        public void SigningTheHostOutDropsTheGameUntilASignsInAgain()
        {
            Run(Script);

            IEnumerable<object> Script(GameMain game, Driver pads)
            {
                Pad pad = pads[0];
                Pad second = pads.AddPad();
                yield return SignIn(game, pads);
                yield return Open(pads, 0, 2);
                Assert.NotNull(game.ActiveGame);
                // Opening the guide and pressing X signs Player1 out. The running game is dropped,
                // sign-in is required again, and a SignOutDetected alert is shown.
                yield return pad.Tap(Pad.Guide);
                yield return pad.Tap(Pad.X);
                Assert.Null(Gamer.SignedInGamers[PlayerIndex.One]);
                Assert.Null(game.ActiveGame);
                Assert.True(game.NeedsSignIn);
                Assert.Equal(AlertType.SignOutDetected, Alerts(game).Single().Type);
                yield return pad.Tap(Pad.Guide);
                // A on the second pad signs that pad in as the host, and it drives the menus.
                yield return second.Tap(Pad.A, 20);
                // The second pad is now the host, and Player1 stays signed out.
                Assert.False(game.NeedsSignIn);
                Assert.Equal(PlayerIndex.Two, game.LeftPlayer.PlayerIndex);
                Assert.Equal("Player2", Gamer.SignedInGamers[PlayerIndex.Two].Gamertag);
                Assert.Null(Gamer.SignedInGamers[PlayerIndex.One]);
                // B on the host pad closes the sign-out alert and leaves the main menu showing.
                yield return second.Tap(Pad.B);
                Assert.Empty(Alerts(game));
                Assert.Equal(MenuType.Main, VisibleMenu(game).Type);
                // Three Downs reach Settings & Help. A opens it with Game Controls selected, and A
                // again opens that page.
                for (int i = 0; i < 3; i++)
                    yield return second.Tap(Pad.Down);
                Assert.Equal("Settings & Help", Selected(game));
                yield return second.Tap(Pad.A);
                Assert.Equal("Game Controls", Selected(game));
                yield return second.Tap(Pad.A);
                Assert.True(Viewer(game).IsVisable);
                // Signed out from a help page, the title comes back with no page over it.
                yield return second.Tap(Pad.Guide);
                // X in the guide signs out the second pad's gamer while a help page is open.
                yield return second.Tap(Pad.X);
                yield return second.Tap(Pad.Guide);
                Assert.True(game.NeedsSignIn);
                Assert.False(Viewer(game).IsVisable);
            }
        }
    
        [Fact]
        public void MeteorDefenseShotsDestroyTheComingAsteroidsAndItEndsInItsRating()
        {
            Run(Script);

            IEnumerable<object> Script(GameMain game, Driver pads)
            {
                yield return SignIn(game, pads);
                // Item 1 on Single Player is Meteor Defense.
                yield return StartSinglePlayer(game, pads, 1);
                MeteorDefense match = Assert.IsType<MeteorDefense>(game.ActiveGame);
                List<Asteroid> asteroids = Driver.Field<List<Asteroid>>(match, "m_Asteroids");
                // Waits for the first asteroid to spawn, then puts it at x 600, 5 below the barrel
                // tip, on the shot line.
                yield return Until(() => asteroids.Count > 0);
                Asteroid target = asteroids[0];
                target.Position = new Vector2(600, match.LeftTurret.BarrelTipPosition.Y + 5);
                while (!target.IsDying)
                {
                    // Each shot is paid for with 150 added energy, and firing continues until the
                    // asteroid starts dying.
                    match.LeftTurret.Energy.AddEnergy(150);
                    yield return pads[0].Tap(Pad.A, 1);
                }
                Assert.True(Convert.ToInt32(match.StatsManager.Stats.First(s => s.StatType == StatType.AsteroidsDestroyed).Value) >= 1);
                yield return Kill(game, match.LeftTurret);
                // Ended straight after one destroyed asteroid, the match gives a survival rating
                // of 1, and the post-game includes the fighter's stats.
                Assert.Equal(1, match.SurvivalRating);
                Assert.Contains(match.LeftTurret.StatsManager, match.PostGameStatManager);
            }
        }
    }
}
