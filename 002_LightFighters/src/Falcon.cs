/*
 * An AI-capable fighter that loads its own textures and barrel animations. It maps player or AI
 * actions onto two weapons, CrimsonBolt and NanoOrb. Each DoIntelligence call runs a fixed
 * sequence: count down the shield hold, scan the enemy's bullets for a close threat, move,
 * possibly trigger the special ability, then attack unless the enemy is absorbing with low health.
 * CheckEvade also raises the shields and refills m_ShieldHoldEnergy, which DoIntelligence then
 * drains on later calls.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Light_Fighters
{
    class Falcon : Fighter
    {
        #region Fields

        private float m_ShieldHoldEnergy;
        private bool m_IsUsingRapid;
        private List<Type> m_WeaponTypes;

        #endregion

        #region Constructors

        internal Falcon(Vector2 position, FaceDirection direction, bool isAI)
            : base(position, direction, isAI)
        {
            // Initialize fills m_BarrelIdleAnimation, so it has to run before the next line reads
            // it.
            Initialize();
            BarrelAnimation = m_BarrelIdleAnimation;
            AIPersonality = AIPersonality.Defensive;
            ExplosionColor = new Color(255, 137, 58, 255);

            m_WeaponTypes = new List<Type>() { typeof(CrimsonBolt), typeof(NanoOrb) };

            SetColorData();
        }

        #endregion
        #region Methods

        internal void Initialize()
        {
            Texture = FighterContentManager.FalconTexture;
            m_BarrelIdleAnimation = FighterContentManager.FalconBarrelIdleAnimation;
            m_BarrelFireAnimation = FighterContentManager.FalconBarrelFireAnimation;
            m_BarrelChargeAnimation = FighterContentManager.FalconBarrelChargeAnimation;
        }

        /// <summary>
        /// Only FiringBullet (CrimsonBolt) and ReleasedAltWeapon (NanoOrb) reach base.Fire. Any
        /// other action does nothing here.
        /// </summary>
        internal override void Fire(GameAction action)
        {
            bool willBeFiring = false;

            if (action == GameAction.FiringBullet)
            {
                ActiveWeapon = Weapon.CrimsonBolt;
                willBeFiring = true;
            }
            else if (action == GameAction.ReleasedAltWeapon)
            {
                ActiveWeapon = Weapon.NanoOrb;
                willBeFiring = true;
            }

            if (willBeFiring)
            {
                base.Fire(action);
            }
        }

        /// <summary>
        /// Both branches select CrimsonBolt, so every action charges that weapon.
        /// </summary>
        internal override void BeginCharge(GameAction action)
        {
            switch (action)
            {
                case GameAction.HoldingA:
                    ActiveWeapon = Weapon.CrimsonBolt;
                    break;
                default:
                    ActiveWeapon = Weapon.CrimsonBolt;
                    break;
            }

            base.BeginCharge(action);
        }

        internal override void Update(GameTime gameTime, Vector2 enemyPosition)
        {
            base.Update(gameTime, enemyPosition);
        }

        /// <summary>
        /// Draw the Falcon
        /// </summary>
        internal override void Draw(GameTime gameTime, SpriteBatch spriteBatch, int alphaSeed, bool isDisplayMode)
        {
            base.Draw(gameTime, spriteBatch, alphaSeed, isDisplayMode);
        }

        internal override void DoIntelligence(Fighter enemyTurret)
        {
            bool shouldEvade = false;

            // Shield hold countdown. CheckEvade sets the hold to 50, and each call subtracts 2.
            // The shields stay up for 25 more calls and drop on the 26th, which leaves the counter
            // at -2 until the next evade sets it to 50 again.
            if (AreShieldsUp)
            {
                if (m_ShieldHoldEnergy <= 0)
                {
                    m_ShieldHoldEnergy = 0;
                    AreShieldsUp = false;
                }
                m_ShieldHoldEnergy -= 2;
            }

            // Check to see if this turret is about to be hit by the other turrets bullet
            foreach (Bullet bullet in enemyTurret.Bullets)
            {
                // The loop stops at the first threatening bullet. With no enemy bullets,
                // shouldEvade stays false.
                shouldEvade = CheckEvade(bullet);

                if (shouldEvade)
                {
                    break;
                }
            }

            MoveTurret(shouldEvade, enemyTurret);

            if (shouldEvade)
            {
                DoSpecial(enemyTurret);
            }

            // By operator precedence, this is false only when the enemy's special is active, that
            // special is Absorb, and the enemy has 50 health or less. In every other case the
            // Falcon attacks.
            if (!enemyTurret.IsSpecialActive ||
                (enemyTurret.IsSpecialActive && enemyTurret.SpecialAbility != SpecialAbility.Absorb ||
                (enemyTurret.SpecialAbility == SpecialAbility.Absorb && enemyTurret.Health.HealthPoints > 50)))
            {
                DoOffensive(enemyTurret);
            }
        }

        /// <summary>
        /// The special ability fires only while the enemy has more than six bullets in flight.
        /// </summary>
        private void DoSpecial(Fighter enemyTurret)
        {
            Random rand = new Random();

            if (enemyTurret.Bullets.Count > 6)
            {
                DoSpecialAbility();
            }
        }

        /// <summary>
        /// When the two fighters are within 35 units of each other vertically, it fires on every
        /// call. rand.Next(1, 101) returns 1 to 100, so the NanoOrb is chosen 24% of the time (only
        /// while not charging), and CrimsonBolt otherwise. Out of line, it starts charging when
        /// energy is at or below a random threshold from 50 to 74. For example, energy 60 charges
        /// when the roll lands on 60 or higher.
        /// </summary>
        private void DoOffensive(Fighter enemyTurret)
        {
            float energy = Energy.EnergyPoints;
            Random rand = new Random();
            bool shouldFire = false;
            var enemyPositionDifference = enemyTurret.Position.Y - Position.Y;

            int distanceTotal = 35; 

            if (enemyPositionDifference <= distanceTotal && enemyPositionDifference >= -distanceTotal)
            {
                if (rand.Next(1, 101) < 25)
                    shouldFire = true;

                if (shouldFire && !IsCharging)
                {
                    Fire(GameAction.ReleasedAltWeapon);
                }
                else
                {
                    Fire(GameAction.FiringBullet);
                }
            }
            else
            {
                if (Energy.EnergyPoints <= rand.Next(50, 75))
                {
                    IsCharging = true;
                    BeginCharge(GameAction.HoldingA);
                }
            }
        }

        /// <summary>
        /// When in danger, it sets the down flag if the enemy's Y exceeds its own by at most 50.
        /// Otherwise the else-if test is always true, so it sets the up flag. When idle, it picks
        /// down or up with even odds, because Next(1, 3) yields 1 or 2. While moving, it stops once
        /// the enemy is 275 units or more past it in that direction.
        /// </summary>
        private void MoveTurret(bool inDanger, Fighter enemyTurret)
        {
            Random rand = new Random();
            float enemyPositionDifference = enemyTurret.Position.Y - Position.Y;

            if (inDanger)
            {
                if (enemyPositionDifference <= 50)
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
                // Pick randomly 
                if (!IsMovingDown && !IsMovingUp)
                {
                    if (rand.Next(1, 3) == 1)
                    {
                        IsMovingDown = true;
                    }
                    else
                        IsMovingUp = true;
                }
                else
                {
                    int movementRestriction = 275;
                    // Will it still be unsafe if it keeps moving?
                    if (IsMovingDown && enemyPositionDifference <= -movementRestriction)
                    {
                        IsMovingDown = false;
                    }
                    else if (IsMovingUp && enemyPositionDifference >= movementRestriction)
                    {
                        IsMovingUp = false;
                    }
                }
            }

            // The base overload gets false while IsMovingDown is set, and true in every other
            // case, including when both flags are clear.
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
        /// A bullet is a threat when its Y is within 70 of the fighter's and the horizontal gap is
        /// at most 100 either way. That second test already implies the 500 check above it. For
        /// example, a bullet at (400, 300) and a fighter at (480, 340) gives a gap of 80, so the
        /// fighter evades and raises its shields with a hold of 50.
        /// </summary>
        private bool CheckEvade(Bullet bullet)
        {
            bool rValue = false;
            int tooHighPosition = (int)bullet.Position.Y - 70;
            int tooLowPosition = (int)bullet.Position.Y + 70;

            // If we are within vertical range of the bullet
            if (Position.Y >= tooHighPosition
                && Position.Y <= tooLowPosition
                && Position.X - bullet.Position.X <= 500)
            {
                // Ensure that we are to the left of the bullet (and the bullet is approaching the fighter)
                float distance = Position.X - bullet.Position.X;
                if (Math.Abs(distance) <= 100)
                {
                    rValue = true;
                    AreShieldsUp = true;
                    m_ShieldHoldEnergy = 50;
                }
            }
            return rValue;
        }

        #endregion

        #region Properties

        internal override SpecialAbility SpecialAbility
        {
            get
            {
                return SpecialAbility.Agility;
            }
        }

        /// <summary>
        /// The tip sits 50 units ahead of Position in the facing direction and 5 units up, mirrored
        /// for left-facing.
        /// </summary>
        internal override Vector2 BarrelTipPosition
        {
            get
            {
                if (FaceDirection == FaceDirection.Right)
                {
                    return new Vector2(Position.X + 50, Position.Y - 5);
                }
                else
                {
                    return new Vector2(Position.X - 50, Position.Y - 5);
                }
            }
        }

        /// <summary>
        /// The offsets are not mirrored. Facing right it drops 6 below the tip; facing left it
        /// shifts 2 back and drops 2.
        /// </summary>
        internal override Vector2 ChargePosition
        {
            get
            {
                if (this.FaceDirection == FaceDirection.Right)
                {
                    return new Vector2(BarrelTipPosition.X, BarrelTipPosition.Y + 6);
                }
                else
                {
                    return new Vector2(BarrelTipPosition.X - 2, BarrelTipPosition.Y + 2);
                }
            }
        }

        internal override Vector2 BarrelPosition
        {
            get
            {
                if (this.FaceDirection == FaceDirection.Right)
                {
                    return new Vector2(Position.X + 10, Position.Y - 1);
                }
                else
                {
                    return new Vector2(Position.X - 10, Position.Y - 1);
                }
            }
        }

        internal override List<Type> WeaponTypes
        {
            get { return m_WeaponTypes; }
        }

        internal override bool IsTrialFighter
        {
            get
            {
                return true;
            }
        }

        #endregion
    }
}
