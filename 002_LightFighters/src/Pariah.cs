/*
 * A Fighter with fixed textures, two weapons and computer-controlled behaviour run through
 * DoIntelligence. Each DoIntelligence call counts down the shield hold, scans enemy bullets with
 * CheckEvade and steers with MoveTurret. It may also fire its special when hurt and crowded, then
 * attacks through DoOffensive unless the enemy is absorbing with low health. m_ShieldHoldEnergy
 * and m_IsUsingRapid carry decisions from one call to the next, while Update, Draw and BeginCharge
 * only defer to Fighter.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System;

namespace Light_Fighters
{
    internal class Pariah : Fighter
    {
        /// <summary>
        /// Countdown for shields raised by the AI: CheckEvade sets it to 50, and each
        /// DoIntelligence call lowers it by 2.
        /// </summary>
        private float m_ShieldHoldEnergy;
        /// <summary>
        /// Keeps the AI on NebulaWave across calls once chosen, until energy falls below 75.
        /// </summary>
        private bool m_IsUsingRapid;
        private List<System.Type> m_WeaponTypes;

        /// <summary>
        /// Initialize must run first, since it fills m_BarrelIdleAnimation, which is used next;
        /// SetColorData runs last, after the texture has been set.
        /// </summary>
        internal Pariah(Vector2 position, FaceDirection direction, bool isAI) : base(position, direction, isAI)
        {
            this.Initialize();
            this.BarrelAnimation = m_BarrelIdleAnimation;
            this.AIPersonality = AIPersonality.Beserk;
            this.ExplosionColor = new Color(255, 216, 0, 255);
            m_WeaponTypes = new List<System.Type> { typeof(PulseCannon), typeof(NebulaWave) };

            this.SetColorData();
        }

        internal void Initialize()
        {
            this.Texture = FighterContentManager.PariahTexture;
            m_BarrelIdleAnimation = FighterContentManager.PariahBarrelIdleAnimation;
            m_BarrelFireAnimation = FighterContentManager.PariahBarrelFireAnimation;
            m_BarrelChargeAnimation = FighterContentManager.PariahBarrelChargeAnimation;
        }

        /// <summary>
        /// Maps the action to a weapon before Fighter.Fire handles it: FiringBullet uses
        /// PulseCannon and UsingRapidFireWeapon uses NebulaWave. Any other action keeps the current
        /// ActiveWeapon.
        /// </summary>
        internal override void Fire(GameAction action)
        {
            switch (action)
            {
                case GameAction.FiringBullet:
                    this.ActiveWeapon = Weapon.PulseCannon;
                    break;
                case GameAction.UsingRapidFireWeapon:
                    this.ActiveWeapon = Weapon.NebulaWave;
                    break;
            }

            base.Fire(action); 
        }

        internal override void BeginCharge(GameAction action)
        {
            base.BeginCharge(action);
        }

        internal override void Update(GameTime gameTime, Vector2 enemyPosition)
        {
            base.Update(gameTime, enemyPosition);
        }

        internal override void Draw(GameTime gameTime, SpriteBatch spriteBatch, int alphaSeed, bool IsDisplayMode)
        {
            base.Draw(gameTime, spriteBatch, alphaSeed, IsDisplayMode);
        }

        internal override void DoIntelligence(Fighter enemyTurret)
        {
            bool inDanger = false;

            // Starting from 50, after 25 calls without new danger the hold reaches 0, and the 26th
            // call drops the shields; each new danger resets it to 50.
            if (this.AreShieldsUp)
            {
                if (m_ShieldHoldEnergy <= 0.0f)
                {
                    m_ShieldHoldEnergy = 0.0f;
                    this.AreShieldsUp = false;
                }

                m_ShieldHoldEnergy -= 2.0f;
            }

            // While this fighter's own special is active, no bullets are checked and inDanger
            // stays false; otherwise the scan stops at the first threatening bullet.
            if (!this.IsSpecialActive)
            {
                foreach (Bullet bullet in enemyTurret.Bullets)
                {
                    inDanger = this.CheckEvade(bullet);

                    if (inDanger)
                    {
                        break;
                    }
                }
            }

            MoveTurret(inDanger, enemyTurret);

            // DoSpecial also requires more than 7 enemy bullets.
            if (inDanger && this.Health.HealthPoints < 40.0f)
            {
                this.DoSpecial(enemyTurret);
            }

            // Attacks unless the enemy has Absorb active and at most 50 health points.
            if (!enemyTurret.IsSpecialActive || (enemyTurret.IsSpecialActive == true && enemyTurret.SpecialAbility != SpecialAbility.Absorb) || (enemyTurret.IsSpecialActive == true && enemyTurret.SpecialAbility == SpecialAbility.Absorb && enemyTurret.Health.HealthPoints > 50.0f))
            {
                this.DoOffensive(enemyTurret);
            }
        }

        private void DoSpecial(Fighter enemyTurret)
        {
            Random randomGen = new Random();

            if (enemyTurret.Bullets.Count > 7)
            {
                this.DoSpecialAbility();
            }
        }

        /// <summary>
        /// When in line with the enemy, within 35 units in Y, it fires; otherwise it may start
        /// charging.
        /// </summary>
        private void DoOffensive(Fighter enemyTurret)
        {
            float currentEnergy = this.Energy.EnergyPoints;
            Random randomGen = new Random();

            float ydifference = enemyTurret.Position.Y - this.Position.Y;

            if (ydifference <= 35.0f && ydifference >= -35.0f)
            {
                if (currentEnergy >= 75.0f)
                {
                    if (!m_IsUsingRapid && !IsCharging)
                    {
                        // Next(1, 50) returns 1 to 49, of which 24 are even, so the rapid weapon
                        // is picked just under half the time.
                        if (randomGen.Next(1, 50) % 2 == 0)
                            m_IsUsingRapid = true;
                    }

                    if (m_IsUsingRapid && !IsCharging)
                    {
                        this.Fire(GameAction.UsingRapidFireWeapon);
                    }
                    else
                    {
                        this.Fire(GameAction.FiringBullet);
                    }
                }
                else if (currentEnergy < 75.0f)
                {
                    this.Fire(GameAction.FiringBullet);
                    // Dropping below 75 energy ends rapid fire until the next coin flip.
                    m_IsUsingRapid = false;
                }
            }
            else
            {
                // Next(50, 75) excludes 75, so charging starts when energy is at most a random
                // value from 50 to 74.
                if (this.Energy.EnergyPoints <= randomGen.Next(50, 75))
                {
                    this.IsCharging = true;
                    this.BeginCharge(GameAction.HoldingA);
                }
            }
        }

        /// <summary>
        /// Sets the movement flags, then moves one step: it calls MoveTurret(false) while
        /// IsMovingDown is set and MoveTurret(true) otherwise.
        /// </summary>
        private void MoveTurret(bool inDanger, Fighter enemyTurret)
        {
            Random randomGen = new Random();

            float ydifference = enemyTurret.Position.Y - this.Position.Y;

            // In danger, IsMovingDown is set when the enemy's Y exceeds its own by at most 50, and
            // IsMovingUp otherwise; neither flag is cleared here.
            if (inDanger)
            {
                if (ydifference <= 50.0f)
                {
                    IsMovingDown = true;
                }
                else if (enemyTurret.Position.Y - this.Position.Y >= -50.0f)
                {
                    IsMovingUp = true;
                }
            }
            else
            {
                if (!IsMovingDown && !IsMovingUp)
                {
                    // Next(1, 3) yields 1 or 2, so down and up are equally likely when idle.
                    if (randomGen.Next(1, 3) == 1)
                    {
                        IsMovingDown = true;
                    }
                    else
                        IsMovingUp = true;

                }
                else
                {
                    // A move stops once the turret is 275 units past the enemy in Y: a downward
                    // move ends at ydifference ≤ -275 and an upward move at ydifference ≥ 275.
                    // Example: enemy Y 100 and own Y 400 give -300, which ends a downward move.
                    int distance = 275;

                    if (IsMovingDown && ydifference <= -distance)
                    {
                        IsMovingDown = false;
                    }
                    else if (IsMovingUp && ydifference >= distance)
                    {
                        IsMovingUp = false;
                    }
                }
            }

            if (this.IsMovingDown)
            {
                this.MoveTurret(false);
            }
            else
            {
                this.MoveTurret(true);
            }
        }

        /// <summary>
        /// Flags danger when a bullet is within 70 units in Y and 100 units in X, and raises
        /// shields with a fresh hold of 50. Example: with its own position at (600, 300) and a
        /// bullet at (540, 350), 300 lies in 280..420 and the X gap is 60, so this is danger. The Y
        /// bounds are truncated to int.
        /// </summary>
        private bool CheckEvade(Bullet bullet)
        {
            bool isInDanger = false;
            int lowYRange = (int)bullet.Position.Y - 70;
            int highYRange = (int)bullet.Position.Y + 70;

            if ((this.Position.Y >= lowYRange && this.Position.Y <= highYRange) && (this.Position.X - bullet.Position.X) <= 500)
            {
                float distance = this.Position.X - bullet.Position.X;

                if (Math.Abs(distance) <= 100)
                {
                    isInDanger = true;
                    this.AreShieldsUp = true;
                    this.m_ShieldHoldEnergy = 50.0f;
                }
            }

            return isInDanger;
        }

        internal override List<System.Type> WeaponTypes
        {
            get
            {
                return m_WeaponTypes;
            }
        }

        internal override SpecialAbility SpecialAbility
        {
            get
            {
                return SpecialAbility.Absorb;
            }
        }

        /// <summary>
        /// Barrel tip offsets depend on facing: 35 left of Position facing right, 20 right of it
        /// otherwise, and 12 up in both cases.
        /// </summary>
        internal override Vector2 BarrelTipPosition
        {
            get
            {
                if (this.FaceDirection == FaceDirection.Right)
                {
                    return new Vector2(this.Position.X - 35.0f, this.Position.Y - 12.0f);
                }
                else
                {
                    return new Vector2(this.Position.X + 20.0f, this.Position.Y - 12.0f);
                }
            }
        }

        /// <summary>
        /// Derived from BarrelTipPosition; facing right, its X is Position.X - 28.
        /// </summary>
        internal override Vector2 ChargePosition
        {
            get
            {
                if (this.FaceDirection == FaceDirection.Right)
                {
                    return new Vector2(this.BarrelTipPosition.X + 7.0f, this.Position.Y + 1.0f);
                }
                else
                {
                    return new Vector2(this.BarrelTipPosition.X + 5.0f, this.Position.Y + 0.0f);
                }
            }
        }

        internal override Vector2 BarrelPosition
        {
            get
            {
                if (this.FaceDirection == FaceDirection.Right)
                {
                    return new Vector2(this.Position.X - 35.0f, this.Position.Y);
                }
                else
                {
                    return new Vector2(this.Position.X + 35.0f, this.Position.Y);
                }
            }
        }

        internal override bool IsTrialFighter
        {
            get
            {
                return false;
            }
        }
    }
}
