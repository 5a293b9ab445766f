/*
 * Runs a single-player match in which the left player faces a computer-controlled right turret
 * picked at random. The constructor loads the rail sprites, then builds the AI turret at the
 * origin; Update moves both turrets to their start points during fade-in. Each Update advances
 * both turrets against each other's position and drives the AI while play is live. Once the game
 * is over it runs UpdateGameEnding, which records stats and opens a winner popup. The match
 * switches to the post-game menu only after that popup completes with m_HasSetData set.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

using Light_Fighters;

namespace Light_Fighters
{
    class QuickMatch : Game
    {
        /// <summary>
        /// Set by UpdateGameEnding once the match stats are written, so Update only switches to
        /// PostGame after a popup completes on filled-in data.
        /// </summary>
        private bool m_HasSetData = false;

        /// <summary>
        /// Rail sprites built in LoadContent, the left one at x 0 and the right one at x 640.
        /// </summary>
        private Sprite m_LeftRailSprite;
        private Sprite m_RightRailSprite;

        internal QuickMatch(ContentManager content, PlayerIndex leftPlayerIndex, PlayerIndex rightPlayerIndex)
            : base(leftPlayerIndex, rightPlayerIndex, StatsCategory.Game)
        {
            IsMultiplayer = false;
            GameType = GameType.QuickMatch;

            // Content is loaded before the AI turret is created.
            LoadContent(content);
            CreateAITurret(content);
        }

        /// <summary>
        /// Maps the random pick to one of six fighter classes, built facing left with isAI true; a
        /// value outside those cases leaves RightTurret unchanged.
        /// </summary>
        internal void CreateAITurret(ContentManager content)
        {
            switch (Fighter.ChooseRandomAITurret())
            {
                case TurretType.Banshee:
                    RightTurret = new Banshee(Vector2.Zero, FaceDirection.Left, true);
                    break;
                case TurretType.Falcon:
                    RightTurret = new Falcon(Vector2.Zero, FaceDirection.Left, true);
                    break;
                case TurretType.Aurora:
                    RightTurret = new Aurora(Vector2.Zero, FaceDirection.Left, true);
                    break;
                case TurretType.Corsair:
                    RightTurret = new Corsair(Vector2.Zero, FaceDirection.Left, true);
                    break;
                case TurretType.Blaze:
                    RightTurret = new Blaze(Vector2.Zero, FaceDirection.Left, true);
                    break;
                case TurretType.Pariah:
                    RightTurret = new Pariah(Vector2.Zero, FaceDirection.Left, true);
                    break;
            }
        }

        #region Virtual Methods

        internal override void LoadContent(ContentManager content)
        {
            m_LeftRailSprite = new Sprite(StructureContentManager.LeftRailTexture, StructureContentManager.LeftRailTextureGlow, new Vector2(0, 0));

            m_RightRailSprite = new Sprite(StructureContentManager.RightRailTexture, StructureContentManager.RightRailTextureGlow, new Vector2(640, 0));
            base.LoadContent(content);
        }

        internal override void Update(GameTime gameTime)
        {
            // During fade-in both turrets are pinned every frame to their start points, 940 units
            // apart horizontally.
            if (GameState == GameState.FadingIn)
            {
                LeftTurret.Position = new Vector2(170, 300);
                RightTurret.Position = new Vector2(1110, 300);
            }

            if (GameState == GameState.Started)
            {
                // Each turret updates against the other's current position.
                LeftTurret.Update(gameTime, RightTurret.Position);
                RightTurret.Update(gameTime, LeftTurret.Position);

                // Runs once per ending: UpdateGameEnding creates m_Popup, which blocks this branch
                // on later frames.
                if (IsGameOver && m_Popup == null)
                {
                    UpdateGameEnding();
                }

                if (IsInGame) // If we're in game state (not paused, not in popup)
                {
                    // AI Logic Here
                    if (RightTurret.IsAI)
                    {
                        DoIntelligence();
                    }
                }
            }

            if (m_Popup != null)
            {
                // A finished popup is dropped. If it was the winner popup, the match turns to
                // PostGame, which also stops the Started branch from running the ending again.
                if (m_Popup.IsComplete)
                {
                    m_Popup = null;

                    if (IsGameOver && m_HasSetData)
                    {
                        #region Stuff To Do Before Goes To Post Game

                        GameState = GameState.PostGame;

                        // Player names are copied onto each turret's stats before the post-game
                        // menu receives them.
                        LeftTurret.StatsManager.Name = m_LeftPlayerName;
                        RightTurret.StatsManager.Name = m_RightPlayerName;
                        m_PostGameMenu.SetData(LeftTurret.StatsManager, RightTurret.StatsManager, StatsManager);

                        #endregion
                    }
                }
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Picks the winner from LeftTurret.IsDead alone: a dead left turret means right wins,
        /// otherwise left wins, so if both are dead the right player is credited. HasBegunDying
        /// lets the explosion, sound and vibration fire only once per turret, and vibration is sent
        /// only to the left player index.
        /// </summary>
        internal override void UpdateGameEnding()
        {
            if (IsGameOver && m_Popup == null)
            {
                string winner = String.Empty;

                if (LeftTurret.IsDead)
                {
                    m_WinnerIndex = RightPlayerIndex;
                    winner = m_RightPlayerName;

                    if (!LeftTurret.HasBegunDying)
                    {
                        #region Left Turret Layer

                        LeftTurret.HasBegunDying = true;
                        GetParticleSystem(EffectType.TurretExplosion).AddParticles(LeftTurret.Position, LeftTurret.ExplosionColor);
                        if (GameMain.SoundFXOn)
                            LeftTurret.ExplosionSound.Play();

                        VibrationManager.SetVibration(this.LeftPlayerIndex, 50, new TimeSpan(0, 0, 1));

                        #endregion
                    }
                }
                else
                {
                    m_WinnerIndex = LeftPlayerIndex;
                    winner = m_LeftPlayerName;

                    if (!RightTurret.HasBegunDying)
                    {
                        #region Right Turret Logic

                        RightTurret.HasBegunDying = true;
                        GetParticleSystem(EffectType.TurretExplosion).AddParticles(RightTurret.Position, RightTurret.ExplosionColor);
                        if (GameMain.SoundFXOn)
                            RightTurret.ExplosionSound.Play();

                        #endregion
                    }
                }

                // Other stuff to do
                StatsManager.Stats.Where(s => s.StatType == StatType.TotalTime).First().Value = TotalTime;
                // These lookups use First(), which throws InvalidOperationException if a list
                // holds no stat of the requested type.
                StatsManager.Stats.Where(s => s.StatType == StatType.Winner).First().Value = winner;

                // The match total adds both turrets' BulletsFired counts, e.g. 120 and 95 give
                // 215.
                StatsManager.Stats.Where(s => s.StatType == StatType.BulletsFired).First().Value = (Convert.ToInt32(LeftTurret.StatsManager.Stats.Where(s => s.StatType == StatType.BulletsFired).First().Value) + Convert.ToInt32(RightTurret.StatsManager.Stats.Where(s => s.StatType == StatType.BulletsFired).First().Value));
                LeftTurret.StatsManager.Stats.Where(s => s.StatType == StatType.PreferredWeapon).First().Value = LeftTurret.m_WeaponToFireCountDictionary;
                RightTurret.StatsManager.Stats.Where(s => s.StatType == StatType.PreferredWeapon).First().Value = RightTurret.m_WeaponToFireCountDictionary;

                // The popup carries the winner text; its completion later triggers the post-game
                // switch in Update.
                m_Popup = new Popup(this.m_ContentMgr, 4000, String.Format("{0} Wins!", winner), 325);

                m_HasSetData = true;
            }
        }

        internal override void HandleAction(PlayerIndex playerIndex, GameAction action)
        {
            base.HandleAction(playerIndex, action);
        }

        /// <summary>
        /// Pre-game and fade-out draw the pre-game screen, while fade-in and live play draw the
        /// rails and turrets; base.Draw runs afterwards in every state.
        /// </summary>
        internal override void Draw(GameTime gameTime, SpriteBatch spriteBatch, int alphaSeed)
        {
            if (GameState == GameState.PreGame || GameState == GameState.FadingOut)
            {
                DrawSinglePlayerPreGame(gameTime, spriteBatch, alphaSeed);
            }
            else if (GameState == GameState.FadingIn || GameState == GameState.Started)
            {
                // Rails
                spriteBatch.Draw(m_LeftRailSprite.Texture, m_LeftRailSprite.Position, Color.White);
                // The glow texture is drawn over the plain rail in white with alpha alphaSeed, so
                // alphaSeed sets how strongly the glow shows.
                spriteBatch.Draw(m_LeftRailSprite.GlowTexture, m_LeftRailSprite.Position, Color.FromNonPremultiplied(255, 255, 255, alphaSeed));

                spriteBatch.Draw(m_RightRailSprite.Texture, m_RightRailSprite.Position, Color.White);
                spriteBatch.Draw(m_RightRailSprite.GlowTexture, m_RightRailSprite.Position, Color.FromNonPremultiplied(255, 255, 255, alphaSeed));

                // Turrets get display mode whenever IsInGame is false.
                LeftTurret.Draw(gameTime, spriteBatch, alphaSeed, !IsInGame);
                RightTurret.Draw(gameTime, spriteBatch, alphaSeed, !IsInGame);
            }

            base.Draw(gameTime, spriteBatch, alphaSeed);
        }

        #endregion
    }
}
