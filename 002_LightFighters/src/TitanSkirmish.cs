/*
 * Runs a two-player skirmish between a left and a right turret on a rail playfield, with power-ups
 * that spawn on a random timer. Update branches on GameState. FadingIn sets up both turrets;
 * Started counts down to spawns, prunes and updates power-ups, updates both turrets, checks shots
 * against power-ups and starts the ending once the game is over. UpdateGameEnding records the
 * winner and stats and opens a popup; when that popup completes, Update switches to PostGame and
 * hands the stats to the post-game menu. Draw picks what to render from the same state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Light_Fighters
{
    class TitanSkirmish : Game
    {
        #region Field Region

        /// <summary>
        /// Set once UpdateGameEnding has written the match stats; Update requires it before moving
        /// to PostGame, so a popup that completes earlier does not end the match.
        /// </summary>
        private bool m_HasSetData = false;

        private Sprite m_LeftRailSprite;
        private Sprite m_RightRailSprite;

        /// <summary>
        /// Power-ups on the field; dead ones stay in the list until the next Started frame removes
        /// them.
        /// </summary>
        private List<PowerUp> m_PowerUps;
        /// <summary>
        /// Game time left before the next power-up spawns.
        /// </summary>
        private TimeSpan m_PowerUpCountDown;

        private Random ranGen;

        private ContentManager m_ContentManager;

        #endregion

        #region Constructor

        /// <summary>
        /// Seeds the generator from the tick count and schedules the first power-up 1 or 2 minutes
        /// in, since Next(1, 3) yields 1 or 2 and TimeSpan(0, m, 0) counts minutes. Content is
        /// loaded here, so the rail sprites exist before the first Draw.
        /// </summary>
        internal TitanSkirmish(ContentManager content, PlayerIndex leftPlayerIndex, PlayerIndex rightPlayerIndex)
            : base(leftPlayerIndex,rightPlayerIndex, StatsCategory.Game)
        {
            m_PowerUps = new List<PowerUp>();
            m_ContentManager = content;
            ranGen = new Random(Environment.TickCount);

            m_PowerUpCountDown = new TimeSpan(0, ranGen.Next(1,3), 0);
            this.IsMultiplayer = true;
            this.GameType = GameType.Skirmish;
            LoadContent(content);
        }

        #endregion

        internal override void LoadContent (ContentManager content)
        {
            // The two rail halves sit at X 0 and X 640, each with a separate glow texture drawn
            // over it.
            m_LeftRailSprite = new Sprite(StructureContentManager.LeftRailTexture, StructureContentManager.LeftRailTextureGlow, new Vector2(0,0));

            m_RightRailSprite = new Sprite(StructureContentManager.RightRailTexture, StructureContentManager.RightRailTextureGlow, new Vector2(640,0));

            base.LoadContent(content);
        }   

        #region Update Region
        /// <summary>
        /// Called each frame; base.Update runs last, after this class's own state handling.
        /// </summary>
        internal override void Update(GameTime gameTime)
        {            
            // While fading in, position, recharge rate and armor are reassigned every frame, so
            // the turrets enter play with these values.
            if (this.GameState == GameState.FadingIn)
            {
                LeftTurret.Position = new Vector2(170, 300);
                RightTurret.Position = new Vector2(1110, 300);
                LeftTurret.EnergyRechargeRate = 0.24f;
                RightTurret.EnergyRechargeRate = 0.24f;
                LeftTurret.ArmorPercent = AmorAbsorptionRate.SeventyFive;
                RightTurret.ArmorPercent = AmorAbsorptionRate.SeventyFive;
            }
            else if (this.GameState == GameState.Started)
            {
                // The countdown may go below zero; on the first frame it is not positive, a
                // power-up spawns and a new countdown of 3 to 6 minutes begins.
                if (m_PowerUpCountDown > TimeSpan.Zero)
                {
                    // The whole frame time is subtracted.
                    m_PowerUpCountDown = m_PowerUpCountDown.Subtract(gameTime.ElapsedGameTime);
                }
                else
                {
                    m_PowerUpCountDown = new TimeSpan (0, ranGen.Next(3,7), 0);
                    PowerUpType ptype = PowerUpType.None ;
                    // Next(1, 4) yields 1, 2 or 3, so None is never kept and each type has a
                    // one-in-three chance.
                    switch (ranGen.Next(1,4))
                    {
                        case 1:
                            ptype = PowerUpType.Health;
                            break;

                        case 2:
                            ptype = PowerUpType.Energy;
                            break;

                        case 3:
                            ptype = PowerUpType.Power;
                            break;
                    }
                    m_PowerUps.Add(new PowerUp(ptype, false));
                }

                // The index steps back after a removal, so the element that slides into slot i is
                // checked too.
                for (int i = 0; i < m_PowerUps.Count; i++)
			    {
                    if (!m_PowerUps[i].IsAlive)
                    {
                        m_PowerUps.Remove(m_PowerUps[i--]);                        
                    }
			    }
                // Power-ups are updated only after pruning, so dead ones get no extra frame.
                m_PowerUps.ForEach(p => p.Update(gameTime));

                // Each turret receives its opponent's position, and both move before the collision
                // pass reads their bullets.
                LeftTurret.Update(gameTime, RightTurret.Position);
                RightTurret.Update(gameTime, LeftTurret.Position);
                // Passing true selects the branch that checks the bullets of both turrets against
                // the power-ups.
                CheckPowerupCollisions(true,gameTime.IsRunningSlowly);

                // The ending starts only while no popup is open, so it runs once per game over
                // until its popup is cleared.
                if (IsGameOver && m_Popup == null)
                {
                    UpdateGameEnding();
                }
            }
            else if (this.GameState == GameState.PreGame)
            {
                this.PreGameMenu.Update();
            }

            // Runs in every state. Once the winner popup completes, and only if the ending stats
            // were written, the game moves to PostGame and passes each turret's stats and the
            // match stats to the post-game menu.
            if (m_Popup != null)
            {
                if (m_Popup.IsComplete)
                {
                    m_Popup = null;
                    if (IsGameOver && m_HasSetData)
                    {
                        this.GameState = GameState.PostGame; //Go to end game screen    
                        LeftTurret.StatsManager.Name = m_LeftPlayerName;
                        RightTurret.StatsManager.Name = m_RightPlayerName;
                        m_PostGameMenu.SetData(LeftTurret.StatsManager, RightTurret.StatsManager, this.StatsManager);
                                              
                    }                        
                }
            }

            
            base.Update(gameTime); 
           
        }

        /// <summary>
        /// Decides the winner and records the results, and does nothing while a popup is open or
        /// the game is not over. If the left turret is dead, the right player wins; otherwise the
        /// left player does, so when both are dead the right player is credited.
        /// </summary>
        internal override void UpdateGameEnding()
        {
            if (IsGameOver && m_Popup == null)
            {
                String winningPlayer = String.Empty;

                if (LeftTurret.IsDead)
                {
                    m_WinnerIndex = RightPlayerIndex;
                    winningPlayer = m_RightPlayerName;
                    // HasBegunDying makes the explosion particles, sound and one-second vibration
                    // fire only once for the losing turret.
                    if (!LeftTurret.HasBegunDying)
                    {
                        LeftTurret.HasBegunDying = true;
                        GetParticleSystem(EffectType.TurretExplosion).AddParticles(LeftTurret.Position, LeftTurret.ExplosionColor);
                        if (GameMain.SoundFXOn)
                        {
                            LeftTurret.ExplosionSound.Play();
                        }
                        VibrationManager.SetVibration(LeftPlayerIndex, 50, new TimeSpan(0, 0, 0, 1));
                    }
                }
                else
                {
                    m_WinnerIndex = LeftPlayerIndex;
                    winningPlayer = m_LeftPlayerName;
                    if (!RightTurret.HasBegunDying)
                    {
                        RightTurret.HasBegunDying = true;
                        GetParticleSystem(EffectType.TurretExplosion).AddParticles(RightTurret.Position, RightTurret.ExplosionColor);
                        if (GameMain.SoundFXOn)
                        {
                            RightTurret.ExplosionSound.Play();
                        }
                        VibrationManager.SetVibration(RightPlayerIndex, 50, new TimeSpan(0, 0, 0, 1));
                    }
                }

                // First throws InvalidOperationException when a stat type is missing, so each
                // stats manager must contain these entries.
                StatsManager.Stats.Where(s => s.StatType == StatType.TotalTime).First().Value = TotalTime;
                StatsManager.Stats.Where(s => s.StatType == StatType.Winner).First().Value = winningPlayer;
                Stat gameBulletsFired = StatsManager.Stats.Where(s => s.StatType == StatType.BulletsFired).First();
                // The match total of bullets fired is the sum of both turrets' counts; for
                // example, 40 and 35 give 75.
                gameBulletsFired.Value = Convert.ToInt32(LeftTurret.StatsManager.Stats.Where(s => s.StatType == StatType.BulletsFired).First().Value) + Convert.ToInt32(RightTurret.StatsManager.Stats.Where(s => s.StatType == StatType.BulletsFired).First().Value);
                // The preferred-weapon stat is given a reference to each turret's fire-count
                // dictionary.
                LeftTurret.StatsManager.Stats.Where(s => s.StatType == StatType.PreferredWeapon).First().Value = LeftTurret.m_WeaponToFireCountDictionary;
                RightTurret.StatsManager.Stats.Where(s => s.StatType == StatType.PreferredWeapon).First().Value = RightTurret.m_WeaponToFireCountDictionary;


                // Opening the popup keeps this method from running again, since both the guard and
                // Update require m_Popup to be null.
                m_Popup = new Popup(m_ContentMgr, 4000, String.Format("{0} Wins!", winningPlayer), 325);

                m_HasSetData = true;
            }
        }

        /// <summary>
        /// Adds nothing; all input goes to the base game.
        /// </summary>
        internal override void HandleAction(PlayerIndex playerIndex, GameAction action)
        {           
            base.HandleAction(playerIndex, action);
        }

        #endregion

        #region Draw Region

        /// <summary>
        /// Before and after the match, it draws the single-player pre-game screen; during fade-in
        /// and play, it draws the rails, then the turrets, then the power-ups, and base.Draw comes
        /// after all of them.
        /// </summary>
        internal override void Draw(GameTime gameTime, SpriteBatch spriteBatch, int alphaSeed)
        {
            if (this.GameState == GameState.PreGame || this.GameState == GameState.FadingOut)
            {
                DrawSinglePlayerPreGame(gameTime, spriteBatch, alphaSeed); //Same code for single player
            }
            else if (this.GameState == GameState.FadingIn || this.GameState == GameState.Started)
            {
                spriteBatch.Draw(m_LeftRailSprite.Texture, m_LeftRailSprite.Position, Color.White);
                // The glow layer's alpha comes from alphaSeed, while the base rail is drawn
                // opaque.
                spriteBatch.Draw(m_LeftRailSprite.GlowTexture, m_LeftRailSprite.Position, Color.FromNonPremultiplied(255, 255, 255, alphaSeed));

                spriteBatch.Draw(m_RightRailSprite.Texture, m_RightRailSprite.Position, Color.White);
                spriteBatch.Draw(m_RightRailSprite.GlowTexture, m_RightRailSprite.Position, Color.FromNonPremultiplied(255, 255, 255, alphaSeed));

                LeftTurret.Draw(gameTime, spriteBatch, alphaSeed, !IsInGame);
                RightTurret.Draw(gameTime, spriteBatch, alphaSeed, !IsInGame);

                m_PowerUps.ForEach(p => p.Draw(spriteBatch,gameTime));
            }

            base.Draw(gameTime, spriteBatch,  alphaSeed);
        }

        #endregion




        #region Collision Methods
        /// <summary>
        /// Tests each live power-up against every live bullet of the left turret, then of the right
        /// turret, first by bounding rectangles and then pixel by pixel. A hit kills both, credits
        /// a hit to the shooter, and gives that turret 50 health or applies Energy or Power. Left
        /// bullets are checked first, so when both sides hit the same power-up in one frame, the
        /// left turret gets it.
        /// </summary>
        internal void CheckPowerupCollisions(bool isLeftTurret, bool isRunningSlowly)
        {
            if (isLeftTurret)
            {
                foreach (PowerUp powerUp in m_PowerUps)
                {
                    // Built once per power-up from its origin, rotation and position, then reused
                    // for every bullet.
                    Matrix powerUpTransform =
                       Matrix.CreateTranslation(new Vector3(-powerUp.Origin, 0.0f)) *
                                   Matrix.CreateRotationZ(powerUp.Rotation) *
                                   Matrix.CreateTranslation(new Vector3(powerUp.Position, 0.0f));

                    foreach (Bullet lbullet in LeftTurret.Bullets)
                    {
                        Bullet bullet = lbullet;
                        bool isIntersecting = false;

                        Matrix bulletTransform = Matrix.CreateTranslation(new Vector3(bullet.Position, 0.0f));

                        // The rectangle test comes first because it is cheap; the IsAlive checks
                        // keep a taken power-up or spent bullet from counting twice.
                        if (powerUp.BoundingRectangle.Intersects(bullet.BoundingRectangle)
                            && bullet.IsAlive && powerUp.IsAlive)
                        {
                            // Check collision with power-up
                            if (IntersectPixels(
                                        bulletTransform, bullet.Width, bullet.Height, bullet.ColorData,
                                        powerUpTransform, powerUp.Width, powerUp.Height, powerUp.ColorData, isRunningSlowly))
                            {
                                isIntersecting = true;
                            }
                        }

                        if (isIntersecting)          // If there was a collision, kill the two and add an explosion
                        {
                            // The item is only flagged dead here, not removed; the hit test skips
                            // it, so later bullets in this pass cannot award the bonus again.
                            // Removal happens on the next Update.
                            powerUp.IsAlive = false;
                            bullet.IsAlive = false;
                            LeftTurret.StatsManager.Stats.Where(s => s.StatType == StatType.BulletsHit).First().IncrementValue(1);
                            GetParticleSystem(EffectType.PowerUpExplosion).AddParticles(bullet.Position, powerUp.Color);
                            if(powerUp.Type == PowerUpType.Health)
                            {
                                LeftTurret.Health.AddHealth (50);
                            }
                            else if(powerUp.Type == PowerUpType.Energy)
                            {
                                LeftTurret.ApplyPowerUp(PowerUpType.Energy);
                            }
                            else if (powerUp.Type == PowerUpType.Power)
                            {
                                LeftTurret.ApplyPowerUp(PowerUpType.Power);
                            }                            
                            if(GameMain.SoundFXOn)
                            {
                                powerUp.Sound.Play();
                            }
                            
                        }
                    }

                    // Same test for the right turret's bullets; a power-up already taken by a left
                    // bullet in this pass is skipped by the IsAlive check.
                    foreach (Bullet rbullet in RightTurret.Bullets)
                    {
                        Bullet bullet = rbullet;
                        bool isIntersecting = false;

                        Matrix bulletTransform = Matrix.CreateTranslation(new Vector3(bullet.Position, 0.0f));

                        if (powerUp.BoundingRectangle.Intersects(bullet.BoundingRectangle)
                            && bullet.IsAlive && powerUp.IsAlive)
                        {
                            // Check collision with power-up
                            if (IntersectPixels(
                                        bulletTransform, bullet.Width, bullet.Height, bullet.ColorData,
                                        powerUpTransform, powerUp.Width, powerUp.Height, powerUp.ColorData, isRunningSlowly))
                            {
                                isIntersecting = true;
                            }
                        }

                        if (isIntersecting)          // If there was a collision, kill the two and add an explosion
                        {
                            // Flagging instead of removing also keeps the foreach over m_PowerUps
                            // valid, since changing a List during foreach throws
                            // InvalidOperationException.
                            powerUp.IsAlive = false;
                            bullet.IsAlive = false;
                            RightTurret.StatsManager.Stats.Where(s => s.StatType == StatType.BulletsHit).First().IncrementValue(1);
                            GetParticleSystem(EffectType.PowerUpExplosion).AddParticles(bullet.Position, powerUp.Color);
                            if (powerUp.Type == PowerUpType.Health)
                            {
                                RightTurret.Health.AddHealth(50);
                            }
                            else if (powerUp.Type == PowerUpType.Energy)
                            {
                                RightTurret.ApplyPowerUp(PowerUpType.Energy);
                            }
                            else if (powerUp.Type == PowerUpType.Power)
                            {
                                RightTurret.ApplyPowerUp(PowerUpType.Power);
                            }
                            if (GameMain.SoundFXOn)
                            {
                                powerUp.Sound.Play();
                            }
                        }                                 
                    }
                }
            }
        }


        
        #endregion
    }
}
