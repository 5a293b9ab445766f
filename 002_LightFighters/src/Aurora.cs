/*
 * Defines a fighter available in trial mode whose normal and charge shots use CorrosiveAcid and
 * whose rapid fire uses EmeraldBeam, with Reflect as its special. Fire and BeginCharge only choose
 * the weapon and then defer to Fighter. When AI-driven, DoIntelligence runs one decision pass:
 * wind shields down, scan enemy bullets with CheckEvade, move, trigger the special if threatened,
 * then attack unless the enemy is absorbing at low health. Shield hold energy and the rapid-fire
 * flag persist between passes.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Light_Fighters
{
    class Aurora : Fighter
    {
        #region Constants

        #endregion

        #region Fields

        /// <summary>
        /// CheckEvade sets this to 50 when a bullet is near, and each DoIntelligence pass with
        /// shields up lowers it by 2. Without a new threat, passes 1 to 25 take it from 50 to 0,
        /// and pass 26 drops the shields.
        /// </summary>
        float m_ShieldHoldEnergy;
        /// <summary>
        /// Latched by DoOffensive once it rolls for rapid fire, and kept across passes until energy
        /// falls below 75.
        /// </summary>
        bool m_IsUsingRapid;

        List<Type> m_WeaponTypes;

        #endregion

        #region Initialization

        internal Aurora(Vector2 position, FaceDirection direction, bool isAI) 
            : base(position, direction, isAI)
        {
			// Runs first because the next line reads m_BarrelIdleAnimation, which Initialize
			// assigns.
			Initialize();

            BarrelAnimation = m_BarrelIdleAnimation;
            AIPersonality = AIPersonality.Defensive;
            ExplosionColor = new Color(65, 219, 0, 255);

            m_WeaponTypes = new List<Type>() { typeof(CorrosiveAcid), typeof(EmeraldBeam) };

            SetColorData();
        }

        internal void Initialize()
        {
            Texture = FighterContentManager.AuroraTexture;
            m_BarrelIdleAnimation = FighterContentManager.AuroraBarrelIdleAnimation;
            m_BarrelFireAnimation = FighterContentManager.AuroraBarrelFireAnimation;
            m_BarrelChargeAnimation = FighterContentManager.AuroraBarrelChargeAnimation;
        }
        #endregion

        #region Controls
        /// <summary>
        /// FiringBullet selects CorrosiveAcid and UsingRapidFireWeapon selects EmeraldBeam; any
        /// other action keeps the current ActiveWeapon before base.Fire runs.
        /// </summary>
        internal override void Fire(GameAction action)
        {
            if (action == GameAction.FiringBullet)
            {
                base.ActiveWeapon = Weapon.CorrosiveAcid;
            }
            else if (action == GameAction.UsingRapidFireWeapon)
            {
                base.ActiveWeapon = Weapon.EmeraldBeam;
            }
            base.Fire(action);
        }

        /// <summary>
        /// Both branches pick CorrosiveAcid, so every charge uses that weapon whatever the action.
        /// </summary>
        internal override void BeginCharge(GameAction action)
        {
            switch (action)
            {
                case GameAction.HoldingA:
                    base.ActiveWeapon = Weapon.CorrosiveAcid;
                    break;
                default:
                    base.ActiveWeapon = Weapon.CorrosiveAcid;
                    break;
            }
            base.BeginCharge(action);
        }
        #endregion

        #region Update/Draw
        internal override void Update(GameTime gameTime, Vector2 enemyPosition)
        {
            base.Update(gameTime, enemyPosition);
        }

        internal override void Draw(GameTime gameTime, SpriteBatch spriteBatch, int alphaSeed, bool isDisplayMode)
        {
            base.Draw(gameTime, spriteBatch, alphaSeed, isDisplayMode);
        }

        #endregion

        #region XNA Environment/Control

        internal override void DoIntelligence(Fighter enemyTurret)
        {
            bool inDanger = false;

            #region power down shield
            if (AreShieldsUp)
            {
                if (m_ShieldHoldEnergy <= 0)
                {
                    m_ShieldHoldEnergy = 0;
                    AreShieldsUp = false;
                }
                m_ShieldHoldEnergy -= 2;
            }
            #endregion

            #region check bullets
            // Bullets are skipped while this fighter's own special is active. The loop stops at
            // the first bullet CheckEvade flags, so the shield refresh there happens at most once
            // per pass.
            if (!IsSpecialActive)
            {
                foreach (Bullet bullet in enemyTurret.Bullets)
                {
                    inDanger = CheckEvade(bullet);

                    if (inDanger) break;
                }
            }
            #endregion

            MoveTurret(inDanger, enemyTurret);

            if (inDanger)
            {
                DoSpecial(enemyTurret);
            }

            //ignore if his special ability is absorb and turret's special isn't active or if it is absorb and >50 health reached
            if (!enemyTurret.IsSpecialActive || (enemyTurret.IsSpecialActive && 
                (enemyTurret.SpecialAbility != SpecialAbility.Absorb || 
                (enemyTurret.SpecialAbility == SpecialAbility.Absorb && enemyTurret.Health.HealthPoints > 50f))))
            {
                // For example, an enemy using Absorb at 40 health blocks the attack this pass,
                // while at 60 health, or with any other special, the attack goes ahead.
                DoOffensive(enemyTurret);
            }        
        }

        /// <summary>
        /// The special fires only when the enemy has 8 or more bullets in Bullets; with 7 or fewer
        /// nothing happens.
        /// </summary>
        private void DoSpecial(Fighter enemyTurret)
        {
            Random rand = new Random();

            if (enemyTurret.Bullets.Count > 7)
            {
                DoSpecialAbility();
            }
        }

        /// <summary>
        /// Attacks only when roughly level with the enemy: yDiff must lie within ±35, so an enemy
        /// at y = 300 against this fighter at y = 320 (yDiff = -20) qualifies. Otherwise it may
        /// start a charge instead.
        /// </summary>
        private void DoOffensive(Fighter enemyTurret)
        {
            float myEnergy = Energy.EnergyPoints;

            Random rand = new Random();

            float yDiff;

            yDiff = enemyTurret.Position.Y - Position.Y;

            if (yDiff <= 35f && yDiff >= -35f)
            {
                if (myEnergy >= 75f)
                {
                    if (!m_IsUsingRapid && !IsCharging)
                    {
                        // Next(1, 50) yields 1 to 49, of which 24 are even, so each pass has
                        // 24-in-49 odds of latching rapid fire.
                        if (rand.Next(1, 50) % 2 == 0)
                            m_IsUsingRapid = true;
                    }

                    if (m_IsUsingRapid && !IsCharging)
                    {
                        Fire(GameAction.UsingRapidFireWeapon);
                    }
                    else
                    {
                        Fire(GameAction.FiringBullet);
                    }
                }
                else if (myEnergy < 75f)
                {
                    Fire(GameAction.FiringBullet);
                    m_IsUsingRapid = false;
                }
            }
            else
            {
                // Next(50, 75) yields 50 to 74: with 60 energy, a charge starts whenever the draw
                // is 60 or more.
                if (Energy.EnergyPoints <= rand.Next(50, 75))
                {
                    IsCharging = true;
                    BeginCharge(GameAction.HoldingA);
                }
            }
        }

        private void MoveTurret(bool inDanger, Fighter enemyTurret)
        {
            Random rand = new Random();

            float yDiff = enemyTurret.Position.Y - Position.Y;

            if (inDanger)
            {
                // When threatened, an enemy no more than 50 pixels lower (yDiff ≤ 50) sets
                // IsMovingDown; for yDiff above 50 the second test always holds, so IsMovingUp is
                // set.
                if (yDiff <= 50f)
                {
                    IsMovingDown = true;
                }
                else if (enemyTurret.Position.Y - Position.Y >= -50f)
                {
                    IsMovingUp = true;
                }
            }
            else
            {
                if (!IsMovingDown && !IsMovingUp)
                {
                    // Next(1, 3) returns 1 or 2, so an idle fighter picks down or up with even
                    // odds.
                    if (rand.Next(1, 3) == 1)
                    {
                        IsMovingDown = true;
                    }
                    else IsMovingUp = true;
                }
                else
                {
                    // IsMovingDown is cleared once yDiff ≤ -275 and IsMovingUp once yDiff ≥ 275;
                    // with both clear, the next pass picks a fresh random direction.
                    int chase = 275;

                    if (IsMovingDown && yDiff <= -chase)
                    {
                        IsMovingDown = false;
                    }
                    else if (IsMovingUp && yDiff >= chase)
                    {
                        IsMovingUp = false;
                    }
                }
            }

            // IsMovingDown wins if both flags are set; any pass without it, including one where
            // that flag was just cleared, calls MoveTurret(true).
            if (IsMovingDown)
            {
                MoveTurret(false);
            }
            else
            {
                MoveTurret(true);
            }           
        }

        /// <summary>
        /// A bullet counts as dangerous when it is within 70 pixels vertically and 100
        /// horizontally; the 500 test is always met then. For example, this fighter at (900, 300)
        /// and a bullet at (820, 350) give a window of 280 to 420 and xDiff = 80, so shields go up.
        /// </summary>
        private bool CheckEvade(Bullet bullet)
        {
            bool inDanger = false;
            int evadeRange = 70;

            int bottomRange = (int)bullet.Position.Y - evadeRange;
            int topRange = (int)bullet.Position.Y + evadeRange;

            if (Position.Y >= bottomRange && Position.Y <= topRange)
            {
                //if it's going to catch us
                if (Position.X - bullet.Position.X <= 500f)
                {
                    float xDiff = Position.X - bullet.Position.X;

                    if (Math.Abs(xDiff) <= 100f)
                    {
                        inDanger = true;
                        AreShieldsUp = true;
                        m_ShieldHoldEnergy = 50;
                    }
                }
            }

            return inDanger;
        }
        #endregion

        #region Accessors/Mutators
        /// <summary>
        /// Mirrored by facing: the tip is 59 pixels right or 62 pixels left of Position, and 5
        /// pixels up.
        /// </summary>
        internal override Vector2 BarrelTipPosition
        {
            get
            {
                if (FaceDirection == FaceDirection.Right)
                {
                    return new Vector2(Position.X + 59f, Position.Y - 5f);
                }
                else
                {
                    return new Vector2(Position.X - 62f, Position.Y - 5f);
                }
            }
        }

        internal override Vector2 ChargePosition
        {
            get
            {
                if (FaceDirection == FaceDirection.Right)
                {
                    return new Vector2(BarrelTipPosition.X + 3f, BarrelTipPosition.Y + 7f);
                }
                else
                {
                    return new Vector2(BarrelTipPosition.X, BarrelTipPosition.Y + 3f);
                }
            }
        }

        internal override Vector2 BarrelPosition
        {
            get
            {
                if (FaceDirection == FaceDirection.Right)
                {
                    return new Vector2(Position.X + 15, Position.Y);
                }
                else
                {
                    return new Vector2(Position.X - 15, Position.Y);
                }
            }
        }

        internal override SpecialAbility SpecialAbility
        {
            get { return SpecialAbility.Reflect; }
        }

        internal override List<Type> WeaponTypes
        {
            get { return m_WeaponTypes; }
        }

        /// <summary>
        /// FighterSelectionMenu draws a lock badge over fighters where this is false while
        /// GameMain.IsTrialMode is set.
        /// </summary>
        internal override bool IsTrialFighter
        {
            get { return true; }
        }
        #endregion

        #region Helpers

        #endregion
    }
}
