/*
 * A fighter that fires EnergyCyclone on the main fire action and DrainingVortex on releasing the
 * alternate weapon, with Distortion as its special ability. As an AI opponent, DoIntelligence runs
 * once per update. It counts down a shield timer, checks the enemy's bullets through CheckEvade,
 * steers with MoveTurret, and may spend its special during an evade. It then attacks through
 * DoOffensive unless the enemy is absorbing at low health. CheckEvade and DoIntelligence share
 * m_ShieldHoldEnergy, and the movement code carries the IsMovingUp and IsMovingDown flags across
 * updates.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Light_Fighters
{
    class Blaze : Fighter
    {
        #region Fields
        /// <summary>
        /// Shield countdown for the AI. CheckEvade sets it to 50 and DoIntelligence takes 2 per
        /// call, so the shields drop on about the 26th call after the last evade unless another
        /// evade resets it.
        /// </summary>
        private float m_ShieldHoldEnergy;

        private List<Type> m_WeaponTypes;

        #endregion

        #region Constructors
        internal Blaze(Vector2 position, FaceDirection direction, bool isAI)
            : base(position, direction, isAI)
        {
            Initialize();
            BarrelAnimation = m_BarrelIdleAnimation;
            AIPersonality = AIPersonality.Beserk;
            ExplosionColor = new Color(145, 15, 108, 255);

            m_WeaponTypes = new List<Type>() { typeof(EnergyCyclone), typeof(DrainingVortex) };

            SetColorData();
        }
        #endregion

        #region Methods
        internal void Initialize()
        {
            Texture = FighterContentManager.BlazeTexture;
            m_BarrelIdleAnimation = FighterContentManager.BlazeBarrelIdleAnimation;
            m_BarrelFireAnimation = FighterContentManager.BlazeBarrelFireAnimation;
            m_BarrelChargeAnimation = FighterContentManager.BlazeBarrelChargeAnimation;
            m_BarrelAnimationLarge = FighterContentManager.BlazeBarrelAnimationLarge;
        }

        /// <summary>
        /// Only FiringBullet and ReleasedAltWeapon reach base.Fire, each with its own weapon chosen
        /// first. Any other action fires nothing, but the barrel still returns to its idle
        /// animation.
        /// </summary>
        internal override void Fire(GameAction action)
        {
            bool doFire = false;

            if (action == GameAction.FiringBullet)
            {
                ActiveWeapon = Weapon.EnergyCyclone;
                doFire = true;
            }
            else if (action == GameAction.ReleasedAltWeapon)
            {
                ActiveWeapon = Weapon.DrainingVortex;
                doFire = true;
            }

            if (doFire)
            {
                base.Fire(action);
            }

            BarrelAnimation = m_BarrelIdleAnimation;
        }

        /// <summary>
        /// Above a charge of 25 the barrel switches to the large animation and the base charge step
        /// is skipped. At 25 or below, the base class handles the charge.
        /// </summary>
        internal override void BeginCharge(GameAction action)
        {
            if (ChargeValue > 25.0f)
            {
                BarrelAnimation = m_BarrelAnimationLarge;
            }
            else
            {
                base.BeginCharge(action);
            }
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
            bool doEvade = false;

            if (AreShieldsUp)
            {
                if (m_ShieldHoldEnergy <= 0)
                {
                    m_ShieldHoldEnergy = 0;
                    AreShieldsUp = false;
                }

                m_ShieldHoldEnergy -= 2;
            }

            // The loop stops at the first bullet CheckEvade flags, so at most one bullet per call
            // raises the shields and restarts the timer.
            foreach (Bullet bullet in enemyTurret.Bullets)
            {
                doEvade = CheckEvade(bullet);
                if (doEvade)
                {
                    break;
                }
            }

            MoveTurret(doEvade, enemyTurret);

            if (doEvade)
            {
                DoSpecial(enemyTurret);
            }

            // With C# precedence this attacks unless the enemy's special is active, is Absorb, and
            // the enemy has 50 health or less. For example, an active Absorb at 60 health still
            // draws fire, while at 40 it does not.
            if (!enemyTurret.IsSpecialActive || (enemyTurret.IsSpecialActive 
                && (enemyTurret.SpecialAbility != SpecialAbility.Absorb)
                || (enemyTurret.SpecialAbility == SpecialAbility.Absorb && enemyTurret.Health.HealthPoints > 50.0f)))
            {
                DoOffensive(enemyTurret);
            }
        }

        /// <summary>
        /// Distortion is spent only when an evade coincides with the enemy having more than five
        /// bullets out. A lone shot is dodged without using the special.
        /// </summary>
        private void DoSpecial(Fighter enemyTurret)
        {
            if (enemyTurret.Bullets.Count > 5)
            {
                DoSpecialAbility();
                enemyTurret.Distort();
            }
        }

        private void DoOffensive(Fighter enemyTurret)
        {
            Random rand = new Random();

            float distance = enemyTurret.Position.Y - this.Position.Y;

            // Within 43 pixels of the enemy in Y it shoots. Next(1, 101) yields 1 to 100, and
            // values below 25 pick the vortex, a 24-in-100 chance that is also passed over while
            // charging.
            if (distance <= 43 && distance >= -43)
            {
                bool doVortex = false;
                if (rand.Next(1, 101) < 25)
                    doVortex = true;

                if (doVortex && !IsCharging)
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
                // Out of line with the enemy, it starts charging when its energy is at or below a
                // random threshold from 75 to 124. At 90 energy that happens on 35 of the 50
                // possible draws.
                if (this.Energy.EnergyPoints <= rand.Next(75, 125))
                {
                    IsCharging = true;
                    BeginCharge(GameAction.HoldingA);
                }
            }
        }

        private void MoveTurret(bool inDanger, Fighter enemyTurret)
        {
            Random genRand = new Random();
            float distance = enemyTurret.Position.Y - this.Position.Y;

            // When dodging, it sets IsMovingDown if the enemy's Y exceeds its own by 75 or less,
            // and sets IsMovingUp otherwise.
            if (inDanger)
            {
                if (distance <= 75)
                {
                    IsMovingDown = true;
                }
                else if (enemyTurret.Position.Y - this.Position.Y >= -75)
                {
                    IsMovingUp = true;
                }
            }
            else
            {
                if (!IsMovingDown && !IsMovingUp)
                {
                    int rand = genRand.Next(1, 3);
                    if (rand == 1)
                    {
                        IsMovingDown = true;
                    }
                    else
                        IsMovingUp = true;
                }
                else
                {
                    // A patrol already under way ends when the Y gap reaches 175. Moving down
                    // stops at a gap of -175 or less, and moving up stops at 175 or more.
                    int range = 175;
                    if (IsMovingDown && (distance <= -range))
                    {
                        IsMovingDown = false;
                    }
                    else if (IsMovingUp && distance >= range)
                    {
                        IsMovingUp = false;
                    }
                }
            }

            // The flags become one step through the one-argument overload: false while
            // IsMovingDown is set, and true otherwise. This includes the update on which a patrol
            // has just ended and neither flag is set.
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
        /// Flags a bullet within 70 pixels in Y (bullet Y truncated to int) and 100 in X, and on a
        /// match also raises the shields and restarts the timer at 50. For example, a bullet at
        /// (1020, 340) against the fighter at (1110, 300) gives gaps of 90 and 40, so it evades.
        /// </summary>
        private bool CheckEvade(Bullet bullet)
        {
            bool doEvade = false;

            int minHeight = (int)bullet.Position.Y - 70;
            int maxHeight = (int)bullet.Position.Y + 70;

            if (Position.Y >= minHeight && Position.Y <= maxHeight)
            {
                if (Position.X - bullet.Position.X <= 500)
                {
                    float difference = this.Position.X - bullet.Position.X;
                    if (Math.Abs(difference) <= 100)
                    {
                        doEvade = true;
                        AreShieldsUp = true;
                        m_ShieldHoldEnergy = 50.0f;
                    }
                }
            }

            return doEvade;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Facing right, the charge is drawn 3 pixels further in X and 4 in Y from the barrel tip.
        /// Facing left, it sits exactly on the tip.
        /// </summary>
        internal override Vector2 ChargePosition
        {
            get 
            {
                if (FaceDirection == FaceDirection.Right)
                {
                    return new Vector2(BarrelTipPosition.X + 3, BarrelTipPosition.Y + 4);
                }
                else
                {
                    return new Vector2(BarrelTipPosition.X, BarrelTipPosition.Y);
                }
            }
        }

        /// <summary>
        /// The tip and barrel both sit 65 pixels along X on the facing side of Position and differ
        /// only in Y: the tip at Y - 1 and the barrel at Y + 1.
        /// </summary>
        internal override Vector2 BarrelTipPosition
        {
            get
            {
                if (FaceDirection == FaceDirection.Right)
                {
                    return new Vector2(Position.X + 65, Position.Y -1);
                }
                else
                {
                    return new Vector2(Position.X - 65, Position.Y - 1);
                }
            }
        }

        internal override Vector2 BarrelPosition
        {
            get
            {
                if (FaceDirection == FaceDirection.Right)
                {
                    return new Vector2(Position.X + 65, Position.Y + 1);
                }
                else
                {
                    return new Vector2(Position.X - 65, Position.Y + 1);
                }
            }
        }

        internal override SpecialAbility SpecialAbility
        {
            get { return SpecialAbility.Distortion; }
        }

        internal override List<Type> WeaponTypes
        {
            get { return m_WeaponTypes; }
        }

        internal override bool IsTrialFighter
        {
            get { return false; }
        }
        #endregion
    }
}
