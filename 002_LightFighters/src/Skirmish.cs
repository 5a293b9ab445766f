/*
 * Runs a two-player match on top of the Game base, stepping through its states each frame: while
 * fading in both turrets are pinned to their start points, once started each turret updates
 * against the other's position, and in pregame the menu updates. When a turret dies, the winner
 * and match stats are recorded once and a four-second win popup appears; only when that popup
 * completes does the game move to the post-game menu. Drawing follows the same states.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Light_Fighters
{
    class Skirmish : Game
    {
        Sprite m_LeftRailSprite;
        Sprite m_RightRailSprite;

        /// <summary>
        /// Set by UpdateGameEnding once stats and the win popup exist, so a different popup
        /// completing during game over cannot open the post-game menu before results are ready.
        /// </summary>
        bool m_HasSetData = false;

        internal Skirmish(ContentManager content, PlayerIndex leftPlayerIndex, PlayerIndex rightPlayerIndex)
            : base(leftPlayerIndex, rightPlayerIndex, StatsCategory.Game)
        {
            IsMultiplayer = true;
            GameType = GameType.Skirmish;
            LoadContent(content);
        }

        internal override void LoadContent(ContentManager content)
        {
            m_LeftRailSprite = new Sprite(StructureContentManager.LeftRailTexture, StructureContentManager.LeftRailTextureGlow, new Vector2(0, 0));
            m_RightRailSprite = new Sprite(StructureContentManager.RightRailTexture, StructureContentManager.RightRailTextureGlow, new Vector2(640, 0));
            base.LoadContent(content);
        }

        internal override void Update(GameTime gameTime)
        {
            if (GameState == GameState.FadingIn)
            {
                // Reassigned every frame while fading in, so the turrets stay at their start
                // points until play begins.
                LeftTurret.Position = new Vector2(170, 300);
                RightTurret.Position = new Vector2(1110, 300);
            }
            else if (GameState == GameState.Started)
            {
                // The right turret receives the left turret's position after the left has already
                // been updated this frame.
                LeftTurret.Update(gameTime, RightTurret.Position);
                RightTurret.Update(gameTime, LeftTurret.Position);
                // The ending waits until any popup on screen has cleared.
                if (IsGameOver && m_Popup == null)
                    UpdateGameEnding();
            }
            else if (GameState == GameState.PreGame)
                PreGameMenu.Update();

            //Check if Popup is complete
            if (m_Popup != null)
            {
                if (m_Popup.IsComplete)
                {
                    m_Popup = null;
                    // Names are copied into each turret's stats before the post-game menu reads
                    // them.
                    if (IsGameOver && m_HasSetData)
                    {
                        GameState = GameState.PostGame;
                        LeftTurret.StatsManager.Name = m_LeftPlayerName;
                        RightTurret.StatsManager.Name = m_RightPlayerName;
                        m_PostGameMenu.SetData(LeftTurret.StatsManager, RightTurret.StatsManager, StatsManager);
                    }
                }
            }

            base.Update(gameTime);
        }

        internal override void UpdateGameEnding()
        {
            if (IsGameOver && m_Popup == null)
            {
                String winnerName = String.Empty;
                // Left loses whenever it is dead, so if both turrets die together the right player
                // is recorded as winner.
                if (LeftTurret.IsDead)
                {
                    m_WinnerIndex = RightPlayerIndex;
                    winnerName = m_RightPlayerName;
                    // HasBegunDying makes the explosion particles, sound and one-second vibration
                    // happen only once per dying turret.
                    if (!LeftTurret.HasBegunDying)
                    {
                        LeftTurret.HasBegunDying = true;
                        this.GetParticleSystem(EffectType.TurretExplosion).AddParticles(LeftTurret.Position, LeftTurret.ExplosionColor);
                        if (GameMain.SoundFXOn)
                            LeftTurret.ExplosionSound.Play();
                        VibrationManager.SetVibration(LeftPlayerIndex, 50, new TimeSpan(0, 0, 0, 1));
                    }
                }
                else
                {
                    m_WinnerIndex = LeftPlayerIndex;
                    winnerName = m_LeftPlayerName;
                    if (!RightTurret.HasBegunDying)
                    {
                        RightTurret.HasBegunDying = true;
                        this.GetParticleSystem(EffectType.TurretExplosion).AddParticles(RightTurret.Position, RightTurret.ExplosionColor);
                        if (GameMain.SoundFXOn)
                            RightTurret.ExplosionSound.Play();
                        VibrationManager.SetVibration(RightPlayerIndex, 50, new TimeSpan(0, 0, 0, 1));
                    }
                }

                //Update Stats
                this.StatsManager.Stats.Where(s => s.StatType == StatType.TotalTime).First().Value = this.TotalTime;
                // Each Where(...).First() throws InvalidOperationException if the stat type is
                // missing from the list.
                this.StatsManager.Stats.Where(s => s.StatType == StatType.Winner).First().Value = winnerName;
                // Bullets fired is the sum of both turrets' counts, converted with
                // Convert.ToInt32, e.g. 40 + 35 gives 75.
                this.StatsManager.Stats.Where(s => s.StatType == StatType.BulletsFired).First().Value = Convert.ToInt32(LeftTurret.StatsManager.Stats.Where(s => s.StatType == StatType.BulletsFired).First().Value) + Convert.ToInt32(RightTurret.StatsManager.Stats.Where(s => s.StatType == StatType.BulletsFired).First().Value);
                // The preferred-weapon stat holds the turret's whole weapon-to-fire-count
                // dictionary, not one chosen weapon.
                LeftTurret.StatsManager.Stats.Where(s => s.StatType == StatType.PreferredWeapon).First().Value = LeftTurret.m_WeaponToFireCountDictionary;
                RightTurret.StatsManager.Stats.Where(s => s.StatType == StatType.PreferredWeapon).First().Value = RightTurret.m_WeaponToFireCountDictionary;

                // A non-null m_Popup blocks further runs of this method until Update clears it on
                // completion.
                m_Popup = new Popup(m_ContentMgr, 4000, String.Format("{0} Wins!", winnerName), 325);
                m_HasSetData = true;
            }
        }

        internal override void HandleAction(PlayerIndex playerIndex, GameAction action)
        {
            base.HandleAction(playerIndex, action);
        }

        internal override void Draw(GameTime gameTime, SpriteBatch spriteBatch, int alphaSeed)
        {
            if (GameState == GameState.PreGame || GameState == GameState.FadingOut)
                DrawSinglePlayerPreGame(gameTime, spriteBatch, alphaSeed);
            else if (GameState == GameState.FadingIn || GameState == GameState.Started)
            {
                // Each rail is drawn twice: the base texture opaque, then its glow texture with
                // alpha alphaSeed.
                spriteBatch.Draw(m_LeftRailSprite.Texture, m_LeftRailSprite.Position, Color.White);
                spriteBatch.Draw(m_LeftRailSprite.GlowTexture, m_LeftRailSprite.Position, Color.FromNonPremultiplied(255, 255, 255, alphaSeed));
                spriteBatch.Draw(m_RightRailSprite.Texture, m_RightRailSprite.Position, Color.White);
                spriteBatch.Draw(m_RightRailSprite.GlowTexture, m_RightRailSprite.Position, Color.FromNonPremultiplied(255, 255, 255, alphaSeed));

                LeftTurret.Draw(gameTime, spriteBatch, alphaSeed, !IsInGame);
                RightTurret.Draw(gameTime, spriteBatch, alphaSeed, !IsInGame);
            }

            base.Draw(gameTime, spriteBatch, alphaSeed);
        }
    }
}
