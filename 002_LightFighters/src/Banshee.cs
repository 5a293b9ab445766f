/*
 * Defines the Banshee fighter: its barrel geometry, weapons, animations and AI behaviour, layered
 * on the shared Fighter logic. Construction pulls textures and animations from
 * FighterContentManager, selects the idle barrel animation and lists the two weapon types. Firing
 * and charging map a game action to a weapon before handing off to the base class. For an
 * AI-driven Banshee, DoIntelligence runs a fixed sequence on each call: a shield countdown, a
 * bullet scan with CheckEvade, vertical movement, healing when low, then an attack decision.
 * CheckEvade and the countdown share m_ShieldHoldEnergy.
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

namespace Light_Fighters
{
    class Banshee : Fighter
    {
        #region Properties

        /// <summary>
        /// Countdown for AI-raised shields. CheckEvade sets it to 50 and DoIntelligence subtracts 2
        /// per call. The shields drop on the call that finds it at zero or below, which is 25 calls
        /// after the last raise unless another bullet raises them again.
        /// </summary>
        float m_ShieldHoldEnergy;

        internal override SpecialAbility SpecialAbility
        {
            get
            {
                return SpecialAbility.Heal;
            }
        }

        /// <summary>
        /// The barrel sits 70 units ahead of Position in the facing direction; e.g. Position (1110,
        /// 300) facing left gives (1040, 300).
        /// </summary>
        internal override Vector2 BarrelPosition
        {
            get
            {
                Vector2 barrelPosition;

                if (FaceDirection == FaceDirection.Right)
                    barrelPosition = new Vector2(Position.X + 70, Position.Y);
                else
                    barrelPosition = new Vector2(Position.X - 70, Position.Y);

                return barrelPosition;
            }
        }

        /// <summary>
        /// The tip is 11 units above the barrel, and 12 units back only when facing right; with
        /// barrel (1040, 300) facing left the tip is (1040, 289).
        /// </summary>
        internal override Vector2 BarrelTipPosition
        {
            get
            {
                Vector2 barrelTipPosition;

                if (FaceDirection == FaceDirection.Right)
                    barrelTipPosition = new Vector2(BarrelPosition.X - 12, BarrelPosition.Y - 11);
                else
                    barrelTipPosition = new Vector2(BarrelPosition.X, BarrelPosition.Y - 11);

                return barrelTipPosition;
            }
        }

        /// <summary>
        /// Adds back the right-facing 12-unit offset and drops 9 units, so in either direction the
        /// charge point lands at barrel X, barrel Y minus 2, e.g. (1040, 298).
        /// </summary>
        internal override Vector2 ChargePosition
        {
            get
            {
                Vector2 chargePosition;

                if (FaceDirection == FaceDirection.Right)
                    chargePosition = new Vector2(BarrelTipPosition.X + 12, BarrelTipPosition.Y + 9);
                else
                    chargePosition = new Vector2(BarrelTipPosition.X, BarrelTipPosition.Y + 9);

                return chargePosition;
            }
        }

        List<Type> m_WeaponTypes;
        internal override List<Type> WeaponTypes
        {
            get
            {
                return m_WeaponTypes;
            }
        }

        internal override bool IsTrialFighter
        {
            get
            {
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Initialize has to run first because it fills m_BarrelIdleAnimation, which is assigned to
        /// BarrelAnimation right after.
        /// </summary>
        internal Banshee(Vector2 position, FaceDirection direction, bool isAI)
            : base(position, direction, isAI)
        {
            Initialize();

            BarrelAnimation = m_BarrelIdleAnimation;
            AIPersonality = AIPersonality.Aggressive;
            ExplosionColor = new Color(78, 0, 254, 255);

            m_WeaponTypes = new List<Type> { typeof(StaticBlaster), typeof(VampireRing) };

            SetColorData();
        }

        internal void Initialize()
        {
            Texture = FighterContentManager.BansheeTexture;
            m_BarrelIdleAnimation = FighterContentManager.BansheeBarrelIdleAnimation;
            m_BarrelFireAnimation = FighterContentManager.BansheeBarrelFireAnimation;
            m_BarrelChargeAnimation = FighterContentManager.BansheeBarrelChargeAnimation;
        }

        /// <summary>
        /// Only FiringBullet (StaticBlaster) and ReleasedAltWeapon (VampireRing) reach base.Fire;
        /// any other action fires nothing, yet the barrel still returns to its idle animation.
        /// </summary>
        internal override void Fire(GameAction action)
        {
            bool isFiring = false;

            if (action == GameAction.FiringBullet)
            {
                ActiveWeapon = Weapon.StaticBlaster;
                isFiring = true;
            }
            else if (action == GameAction.ReleasedAltWeapon)
            {
                ActiveWeapon = Weapon.VampireRing;
                isFiring = true;
            }

            if (isFiring)
                base.Fire(action);
                
            BarrelAnimation = m_BarrelIdleAnimation;
        }

        /// <summary>
        /// Every action, HoldingA or not, selects the StaticBlaster before the base class begins
        /// the charge.
        /// </summary>
        internal override void BeginCharge(GameAction action)
        {
            switch (action)
            {
                case GameAction.HoldingA:
                    ActiveWeapon = Weapon.StaticBlaster;
                    break;

                default:
                    ActiveWeapon = Weapon.StaticBlaster;
                    break;
            }

            base.BeginCharge(action);
        }

        internal override void Update(GameTime gameTime, Vector2 enemyPosition)
        {
            base.Update(gameTime, enemyPosition);
        }

        #region AI Methods

        internal override void DoIntelligence(Fighter enemyTurret)
        {
            bool inDanger = false;

            if (AreShieldsUp)
            {
                if (m_ShieldHoldEnergy <= 0)
                {
                    m_ShieldHoldEnergy = 0;
                    AreShieldsUp = false;
                }

                m_ShieldHoldEnergy -= 2;
            }

            // Check if bullets on enemy are going to hit us.
            foreach (Bullet bullet in enemyTurret.Bullets)
            {
                // CheckEvade can raise shields as a side effect; the loop stops at the first
                // dangerous bullet, so inDanger stays true and later bullets go unchecked.
                inDanger = CheckEvade(bullet);
                if (inDanger)
                    break;
            }

            // Set action to perform
            MoveTurret(inDanger, enemyTurret);

            // Below 40 health points the AI triggers its special ability, which for this fighter
            // is Heal.
            if (Health.HealthPoints < 40)
                DoSpecial(enemyTurret);



            // The three clauses reduce to: attack unless the enemy has Absorb active and its
            // health is 50 or less.
            if (!enemyTurret.IsSpecialActive
                || (enemyTurret.IsSpecialActive && enemyTurret.SpecialAbility != SpecialAbility.Absorb)
                || (enemyTurret.IsSpecialActive && enemyTurret.SpecialAbility == SpecialAbility.Absorb && enemyTurret.Health.HealthPoints > 50))
                DoOffensive(enemyTurret);
        }

        private void DoSpecial(Fighter enemyTurret)
        {
            Random random = new Random();

            DoSpecialAbility();
        }

        private void DoOffensive(Fighter enemyTurret)
        {
            float prevEnergy = Energy.EnergyPoints;

            // If we're in line with them, just fire.

            Random random = new Random();

            // Counts as lined up when within 35 units vertically; otherwise the AI may start
            // charging instead of firing.
            float yDelta = enemyTurret.Position.Y - Position.Y;

            if (yDelta <= 35 && yDelta >= -35)
            {
                bool fireStatBullet = false;
                // random.Next(1, 101) returns 1 to 100, so values 1 to 24 give a 24% chance of the
                // VampireRing shot, which is skipped while charging.
                if (random.Next(1, 101) < 25)
                    fireStatBullet = true;

                if (fireStatBullet && !IsCharging)
                    Fire(GameAction.ReleasedAltWeapon);
                else
                    Fire(GameAction.FiringBullet);
            }
            else
            { 
                // Otherwise, start charging a shot.
                if (Energy.EnergyPoints <= random.Next(75, 100))
                {
                    // Charging starts only when energy is at or below a threshold drawn from 75 to
                    // 99, so a nearly full energy bar usually skips charging.
                    IsCharging = true;
                    BeginCharge(GameAction.HoldingA);
                }
            }
        }

        /// <summary>
        /// Sets the IsMovingDown and IsMovingUp flags from the danger result and the vertical
        /// offset to the enemy, then calls the base bool overload, passing false while moving down
        /// and true otherwise.
        /// </summary>
        private void MoveTurret(bool inDanger, Fighter enemyTurret)
        {
            Random random = new Random();

            // Low priority - just mess around within the limit
            float yDelta = enemyTurret.Position.Y - Position.Y;

            if (inDanger)
            {
                // We want to react to danger - so move away from it.
                if (yDelta <= 50)
                {
                    IsMovingDown = true;
                }
                else if (enemyTurret.Position.Y - Position.Y >= -50)
                {
                    IsMovingUp = true;
                }
            }
            else
            {
                // We don't see any immediate danger
                if (!IsMovingDown && !IsMovingUp)
                {
                    // Just got out of danger - just do something
                    if (random.Next(1, 3) == 1)
                    {
                        // Reached when random.Next(1, 3), which yields 1 or 2, returned 1, giving
                        // even odds of heading down rather than up.
                        IsMovingDown = true;
                    }
                    else
                        IsMovingUp = true;
                }
                else
                {
                    // Just keep going for a bit, reset only if pushing into limits!
                    int limit = 200;

                    // A direction is kept until yDelta passes 200 either way: down stops at -200
                    // or less, up at 200 or more, and the next call picks a fresh direction.
                    if (IsMovingDown && yDelta <= -limit)
                        IsMovingDown = false;
                    else if (IsMovingUp && yDelta >= limit)
                        IsMovingUp = false;
                }
            }

            // figure out where to go
            if (IsMovingDown)
                MoveTurret(false);
            else
                MoveTurret(true);
        }

        /// <summary>
        /// A bullet is danger when it is within 70 units vertically, Position.X minus its X is at
        /// most 500, and it is within 100 units horizontally. For example, a fighter at (1110, 300)
        /// and a bullet at (1020, 310) give xDelta 90, which raises shields; a bullet at 1000 gives
        /// xDelta 110 and does not.
        /// </summary>
        private bool CheckEvade(Bullet bullet)
        {
            bool isDanger = false;
            int lowTop = (int)bullet.Position.Y - 70;
            int lowBottom = (int)bullet.Position.Y + 70;

            if (Position.Y >= lowTop && Position.Y <= lowBottom &&
                Position.X - bullet.Position.X <= 500)
            {
                // It's somewhat close to the top or bottom of us
                float xDelta = Position.X - bullet.Position.X;

                if (Math.Abs(xDelta) <= 100)
                {
                    // bullet is very close to us - do something!!!
                    isDanger = true;
                    AreShieldsUp = true;
                    m_ShieldHoldEnergy = 50;
                }
            }

            return isDanger;
        }

        #endregion

        internal override void Draw(GameTime gameTime, SpriteBatch spriteBatch, int alphaSeed, bool isDisplayMode)
        {
            base.Draw(gameTime, spriteBatch, alphaSeed, isDisplayMode);
        }
    }
}
