/*
 * Runs a single-player tournament in which the left fighter meets six AI opponents in a fixed
 * order, one per level. Update builds the current level's enemy on demand, holds both fighters at
 * their start points while fading in, and runs the turrets and AI once started. After the winner
 * popup finishes, it moves to the post-game screen. UpdateGameEnding records the result and
 * statistics, and IncrementLevel or RestartLevel clear the round through ResetGame so the next
 * Update creates a fresh enemy. The enemy order appears both in m_Levels and in GetEnemy's switch,
 * and the two must stay matched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Light_Fighters
{
    class Tournament : Game
    {
        #region Fields
        List<Level> m_Levels;
        int m_CurrentLevelNumber;
        bool m_DidWinLastRound = false;
        /// <summary>
        /// Set once UpdateGameEnding has recorded the result. Update waits for it before opening
        /// the post-game menu, and ResetGame clears it.
        /// </summary>
        bool m_HasSetData = false;

        ContentManager m_ContentManager;

        Sprite m_LeftRailSprite;
        Sprite m_RightRailSprite;
        #endregion

        #region Constructors
        internal Tournament(ContentManager content, 
                            PlayerIndex leftPlayerIndex, 
                            PlayerIndex rightPlayerIndex)
            : base(leftPlayerIndex, rightPlayerIndex, StatsCategory.Game)
        {
            IsMultiplayer = false;
            GameType = GameType.Tournament;
            m_CurrentLevelNumber = 1;

            m_ContentManager = content;

            LoadContent(content);

            m_Levels = new List<Level>();
            m_Levels.Add(new Level(typeof(Falcon)));
            m_Levels.Add(new Level(typeof(Aurora)));
            m_Levels.Add(new Level(typeof(Banshee)));
            m_Levels.Add(new Level(typeof(Pariah)));
            m_Levels.Add(new Level(typeof(Corsair)));
            m_Levels.Add(new Level(typeof(Blaze)));
        }
        #endregion

        #region Properties
        internal List<Level> Levels
        {
            get { return m_Levels; }
            set { m_Levels = value; }
        }

        internal int CurrentLevelNumber
        {
            get { return m_CurrentLevelNumber; }
            set { m_CurrentLevelNumber = value; }
        }

        /// <summary>
        /// CurrentLevelNumber is 1-based, so this is valid only from 1 to Levels.Count (six here).
        /// Level 1 maps to index 0, the Falcon entry.
        /// </summary>
        internal Level CurrentLevel
        {
            get { return m_Levels[m_CurrentLevelNumber - 1]; }
            set { m_Levels[m_CurrentLevelNumber - 1] = value; }
        }

        internal bool DidWinLastRound
        {
            get { return m_DidWinLastRound; }
        }
        #endregion

        #region Methods
        internal override void LoadContent(ContentManager content)
        {
            // The rails are built from StructureContentManager textures, with the right rail
            // starting at x 640, before the base class loads its own content.
            m_LeftRailSprite = new Sprite(StructureContentManager.LeftRailTexture, StructureContentManager.LeftRailTextureGlow, new Vector2(0, 0));
            m_RightRailSprite = new Sprite(StructureContentManager.RightRailTexture, StructureContentManager.RightRailTextureGlow, new Vector2(640, 0));

            base.LoadContent(content);
        }

        internal override void Update(GameTime gameTime)
        {
            // RightTurret is null at the start and after ResetGame, so the first Update of each
            // round creates the enemy for CurrentLevelNumber.
            if (RightTurret == null)
            {
                GetEnemy();
            }

            if (GameState == GameState.FadingIn)
            {
                // On every fading-in frame both fighters are put back at fixed start points. The
                // round popup, naming the level number and its enemy type, is created only once.
                LeftTurret.Position = new Vector2(170, 300);
                RightTurret.Position = new Vector2(1110, 300);

                if (Popup == null)
                {
                    Popup = new Popup(m_ContentManager, 5000, string.Format("Round {0} - {1}",
                                                                            CurrentLevelNumber,
                                                                            CurrentLevel.EnemyType.Name),
                                                                            275);
                }
            }

            if (GameState == GameState.Started)
            {
                LeftTurret.Update(gameTime, RightTurret.Position);
                RightTurret.Update(gameTime, LeftTurret.Position);

                // if the game has ended and there is no popup 
                // (such as "player 1 has won" or "player 2 has won") currently 
                // showing, then go ahead and update the game's ending.  
                if (IsGameOver && m_Popup == null)
                {
                    UpdateGameEnding();
                }

                // if it is still in-game (neither won nor lost), and the 
                // enemy is indeed AI, then allow that AI to do its thing
                if (IsInGame)
                {
                    if (RightTurret.IsAI)
                    {
                        DoIntelligence();
                    }
                }
            }
            // there is a popup so update it
            if (m_Popup != null)
            {
                if (m_Popup.IsComplete)
                {
                    m_Popup = null;

                    // if somebody has just won or lost, then update the 
                    // end game screen.  However, make sure that OnGameEnding 
                    // has been called before calling this (otherwise, you'll end 
                    // up with a popup that pops up for infinity and never goes away)
                    if (IsGameOver && m_HasSetData)
                    {
                        // The turrets' stats take the player names before the menu receives the
                        // left, right and tournament-wide stats.
                        GameState = GameState.PostGame;
                        LeftTurret.StatsManager.Name = m_LeftPlayerName;
                        RightTurret.StatsManager.Name = m_RightPlayerName;

                        m_PostGameMenu.SetData(LeftTurret.StatsManager,
                                               RightTurret.StatsManager,
                                               StatsManager);
                    }
                }
            }

            base.Update(gameTime);
        }

        internal override void UpdateGameEnding()
        {
            // A round counts as lost only when the left fighter is dead; any other game-over is
            // recorded as a left win.
            if (IsGameOver && m_Popup == null)
            {
                string who = string.Empty;
                if (LeftTurret.IsDead)
                {
                    m_DidWinLastRound = false;
                    m_WinnerIndex = RightPlayerIndex;
                    who = m_RightPlayerName;

                    // HasBegunDying limits the explosion, sound and vibration to one run per
                    // death. Only a left-side death vibrates a controller, the left player's, for
                    // one second.
                    if (!LeftTurret.HasBegunDying)
                    {
                        LeftTurret.HasBegunDying = true;
                        GetParticleSystem(EffectType.TurretExplosion).AddParticles(
                                           LeftTurret.Position, LeftTurret.ExplosionColor);
                        if (GameMain.SoundFXOn)
                        {
                            LeftTurret.ExplosionSound.Play();
                        }
                        VibrationManager.SetVibration(LeftPlayerIndex, 50.0f, new TimeSpan(0, 0, 0, 1));
                    }
                }
                else
                {
                    m_DidWinLastRound = true;
                    m_WinnerIndex = LeftPlayerIndex;
                    who = m_LeftPlayerName;

                    if (!RightTurret.HasBegunDying)
                    {
                        RightTurret.HasBegunDying = true;
                        GetParticleSystem(EffectType.TurretExplosion).AddParticles(
                                           RightTurret.Position, RightTurret.ExplosionColor);
                        if (GameMain.SoundFXOn)
                        {
                            RightTurret.ExplosionSound.Play();
                        }
                    }
                }

                // In tournament mode, the time is set in *this* stats manager 
                // (as opposed to the turrets) b/c we want the time to go from round to
                // round, instead of reset from round to round
                StatsManager.Stats.Where(s => s.StatType == StatType.TotalTime).First().Value = TotalTime;
                // Each StatsManager must hold TotalTime, Winner, BulletsFired and PreferredWeapon
                // entries, since First() throws InvalidOperationException when nothing matches.
                StatsManager.Stats.Where(s => s.StatType == StatType.Winner).First().Value = who;

                Stat bulletFired = StatsManager.Stats.Where(s => s.StatType == StatType.BulletsFired).First();

                // The tournament's bullet count is the sum of both turrets' counts, converted to
                // int; for example, 40 and 35 give 75.
                int x = Convert.ToInt32(LeftTurret.StatsManager.Stats.Where(s => s.StatType == StatType.BulletsFired).First().Value);
                int y = Convert.ToInt32(RightTurret.StatsManager.Stats.Where(s => s.StatType == StatType.BulletsFired).First().Value);
                bulletFired.Value = x + y;

                LeftTurret.StatsManager.Stats.Where(s => s.StatType == StatType.PreferredWeapon).First().Value = LeftTurret.m_WeaponToFireCountDictionary;
                RightTurret.StatsManager.Stats.Where(s => s.StatType == StatType.PreferredWeapon).First().Value = RightTurret.m_WeaponToFireCountDictionary;

                // Creating the popup keeps Update from calling this method again while the popup
                // shows. m_HasSetData then lets the completed popup lead to the post-game screen.
                m_Popup = new Popup(m_ContentMgr, 4000,
                    string.Format("{0} Wins!", who), 325);
                m_HasSetData = true;
            }
        }
        internal override void IncrementLevel()
        {
            // The level number rises before ResetGame, so the next Update's GetEnemy builds the
            // next opponent.
            CurrentLevelNumber++;

            ResetGame();

            GameState = GameState.FadingOut;

            base.IncrementLevel();
        }

        internal override void RestartLevel()
        {
            // Replays the same level: ResetGame nulls the enemy, and the unchanged level number
            // rebuilds the same opponent.
            ResetGame();
            GameState = GameState.FadingOut;
            base.RestartLevel();
        }

        internal void ResetGame()
        {
            m_DidWinLastRound = false;
            // Nulling RightTurret is what makes Update call GetEnemy again, while the left fighter
            // is reset in place rather than replaced.
            RightTurret = null;
            LeftTurret.Reset();
            m_HasSetData = false;
        }

        internal void GetEnemy()
        {
            // Each case creates an AI enemy facing left at the origin, which the fading-in step
            // then moves to (1110, 300). A level number outside 1 to 6 leaves RightTurret null.
            switch (m_CurrentLevelNumber)
            {
                case 1:
                    RightTurret = new Falcon(Vector2.Zero, FaceDirection.Left, true);
                    break;
                case 2:
                    RightTurret = new Aurora(Vector2.Zero, FaceDirection.Left, true);
                    break;
                case 3:
                    RightTurret = new Banshee(Vector2.Zero, FaceDirection.Left, true);
                    break;
                case 4:
                    RightTurret = new Pariah(Vector2.Zero, FaceDirection.Left, true);
                    break;
                case 5:
                    RightTurret = new Corsair(Vector2.Zero, FaceDirection.Left, true);
                    break;
                case 6:
                    RightTurret = new Blaze(Vector2.Zero, FaceDirection.Left, true);
                    break;
            }
        }

        internal override void HandleAction(PlayerIndex playerIndex, GameAction action)
        {
            base.HandleAction(playerIndex, action);
        }

        internal override void Draw(GameTime gameTime, SpriteBatch spriteBatch, int alphaSeed)
        {
            // if the tournament mode has either not started or is starting now 
            if (GameState == GameState.PreGame || (GameState == GameState.FadingOut && m_CurrentLevelNumber == 1))
            {
                // draw each character
                DrawSinglePlayerPreGame(gameTime, spriteBatch, alphaSeed);
            }
            else if (GameState == GameState.FadingIn || GameState == GameState.Started)
            {
                // Rails are drawn only while fading in or playing, each base texture at full
                // colour with its glow over it at alpha alphaSeed.
                spriteBatch.Draw(m_LeftRailSprite.Texture, m_LeftRailSprite.Position, Color.White);
                spriteBatch.Draw(m_LeftRailSprite.GlowTexture, m_LeftRailSprite.Position, Color.FromNonPremultiplied(255, 255, 255, alphaSeed));

                spriteBatch.Draw(m_RightRailSprite.Texture, m_RightRailSprite.Position, Color.White);
                spriteBatch.Draw(m_RightRailSprite.GlowTexture, m_RightRailSprite.Position, Color.FromNonPremultiplied(255, 255, 255, alphaSeed));

                // Turrets are drawn in display mode whenever the round is not in play.
                LeftTurret.Draw(gameTime, spriteBatch, alphaSeed, !IsInGame);
                RightTurret.Draw(gameTime, spriteBatch, alphaSeed, !IsInGame);
            }
            // base.Draw runs in every state, after the tournament's own layers.
            base.Draw(gameTime, spriteBatch, alphaSeed);
        }
        #endregion
    }
}
