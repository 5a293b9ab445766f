/*
 * Defines an AI-capable fighter that takes its texture and barrel animations from
 * FighterContentManager. Each DoIntelligence call ticks down the shield timer, scans enemy bullets
 * with CheckEvade, steers with MoveTurret, may trigger the special ability, and then fires or
 * charges in DoOffensive. m_ShieldHoldEnergy and m_IsUsingRapid carry AI state from one call to
 * the next.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Light_Fighters
{
    class Corsair : Fighter
    {
        internal Corsair(Vector2 position, FaceDirection direction, bool isAI)
            : base(position, direction, isAI)
        { 
            // Initialize must run before the next line, because Initialize is what fills
            // m_BarrelIdleAnimation.
            Initialize();
            BarrelAnimation = m_BarrelIdleAnimation;
            AIPersonality = AIPersonality.Aggressive;
            ExplosionColor = new Color(255, 255, 255, 255);
            m_WeaponTypes = new List<Type>()
            {
                typeof(IceBlast),
                typeof(PlasmaBeam)
            };

            SetColorData();
        }

        internal void Initialize()
        {
            Texture = FighterContentManager.CorsairTexture;
            m_BarrelIdleAnimation = FighterContentManager.CorsairBarrelIdleAnimation;
            m_BarrelFireAnimation = FighterContentManager.CorsairBarrelFireAnimation;
            m_BarrelChargeAnimation = FighterContentManager.CorsairBarrelChargeAnimation;
        }

        internal override void Fire(GameAction action)
        {
            // Actions other than these two leave ActiveWeapon as it was before base.Fire runs.
            switch (action)
            {
                case GameAction.FiringBullet:
                    ActiveWeapon = Light_Fighters.Weapon.IceBlast;
                    break;

                case GameAction.UsingRapidFireWeapon:
                    ActiveWeapon = Light_Fighters.Weapon.PlasmaBeam;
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

            // CheckEvade sets the hold energy to 50, and each call here takes 2 off it after the
            // check. Unless a new danger resets it, the shields drop on the 26th call, when the
            // check finds the value at 0.
            if (AreShieldsUp)
            {
                if (m_ShieldHoldEnergy <= 0)
                {
                    m_ShieldHoldEnergy = 0;
                    AreShieldsUp = false;
                }
                m_ShieldHoldEnergy -= 2;
            }
            
            if (!IsSpecialActive)
            {
                // The scan stops at the first bullet in range; while the special is active no scan
                // happens and inDanger stays false.
                foreach (Bullet bullet in enemyTurret.Bullets)
                {
                    inDanger = CheckEvade(bullet);
                    if (inDanger)
                        break;
                }
            }

            MoveTurret(inDanger, enemyTurret);

            if (inDanger)
                DoSpecial(enemyTurret);

            // The fighter attacks in every case except when the enemy has Absorb active and 50 or
            // fewer health points.
            if (!enemyTurret.IsSpecialActive ||
                (enemyTurret.IsSpecialActive && (enemyTurret.SpecialAbility != SpecialAbility.Absorb || (enemyTurret.SpecialAbility == SpecialAbility.Absorb && enemyTurret.Health.HealthPoints > 50))))
            {
                DoOffensive(enemyTurret);
            }
        }

        private void DoSpecial(Fighter enemyTurret)
        {
            Random rand = new Random();
            // The special ability is used only when the enemy has more than seven bullets in play.
            if (enemyTurret.Bullets.Count > 7)
                DoSpecialAbility();
        }

        private void DoOffensive(Fighter enemyTurret)
        {
            float currEnergy = Energy.EnergyPoints;
            Random rand = new Random();
            // This is the vertical distance in pixels to the enemy, positive when the enemy has
            // the larger Y.
            float enemyBackAngle = (enemyTurret.Position.Y - Position.Y);
            if (enemyBackAngle <= 35 && enemyBackAngle >= -35 && !IsSpecialActive)
            {
                if (currEnergy >= 75)
                {            
                    if (!m_IsUsingRapid &&
                        IsCharging == false)
                    {
                        // Next(1, 50) yields 1 to 49, of which 24 are even, so rapid fire is
                        // chosen a little under half the time.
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

                else if (currEnergy < 75)
                {
                    Fire(GameAction.FiringBullet);
                    m_IsUsingRapid = false;
                }
                        
            }
            else
            {
                // The fighter charges only when its energy is at or below a random threshold from
                // 50 to 74; energy 60 charges on a roll of 70 but not on one of 55.
                if (Energy.EnergyPoints <= rand.Next(50, 75))
                {
                    IsCharging = true;
                    BeginCharge(GameAction.HoldingA);
                }
            }
        }

        #region MoveTurret

        private void MoveTurret(bool inDanger, Fighter enemyTurret)
        {
            Random rand = new Random();
            float turretDiff = (enemyTurret.Position.Y - Position.Y);
            
            if (inDanger)
            {
                // Any difference up to 50 sets IsMovingDown. A larger difference reaches the
                // second test, which always holds there, so it sets IsMovingUp. Neither flag is
                // cleared here.
                if (turretDiff <= 50)
                {
                    IsMovingDown = true;
                }
                else if ((enemyTurret.Position.Y - Position.Y) >= -50)
                {
                    IsMovingUp = true;
                }
            }

            else
            {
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
                    int chosenPos = 275;
                    // Moving down stops once this fighter's Y is at least 275 greater than the
                    // enemy's, and moving up stops once it is at least 275 smaller. The next call
                    // then picks a fresh direction.
                    if (IsMovingDown && turretDiff <= -chosenPos)
                    {
                        IsMovingDown = false;
                    }
                    else if (IsMovingUp && turretDiff >= chosenPos)
                    {
                        IsMovingUp = false;
                    }
                }
            }

            // False goes to the base overload while IsMovingDown is set, and true in every other
            // case, including when both flags are clear.
            if (IsMovingDown == true)
                MoveTurret(false);

            else
                MoveTurret(true);
        }

        #endregion

        private bool CheckEvade(Bullet bullet)
        {
            bool enemyInfront = false;

            int top = (int)bullet.Position.Y - 70;
            int bottom = (int)bullet.Position.Y + 70;

            // With the inner 100 pixel test, danger means a bullet within 70 pixels vertically and
            // 100 horizontally. For example, a bullet at (400, 300) and this fighter at (480, 340)
            // give xDiff 80 and raise the shields.
            if (Position.Y >= top && Position.Y <= bottom && (Position.X - bullet.Position.X) <= 500)
            {
                float xDiff = Position.X - bullet.Position.X;

                if (Math.Abs(xDiff) <= 100)
                {
                    enemyInfront = true;
                    AreShieldsUp = true;
                    m_ShieldHoldEnergy = 50;
                }
            }

            return enemyInfront;
        }

        internal override Vector2 BarrelTipPosition { get { return FaceDirection == FaceDirection.Right ? new Vector2(Position.X, Position.Y - 7) : new Vector2(Position.X - 10, Position.Y - 7); } }

        /// <summary>
        /// This point is built from BarrelTipPosition: at Position (100, 200) facing right, the tip
        /// is (100, 193) and the charge point is (120, 200); facing left they are (90, 193) and
        /// (80, 200).
        /// </summary>
        internal override Vector2 ChargePosition { get { return FaceDirection == FaceDirection.Right ? new Vector2((BarrelTipPosition.X + 20), (BarrelTipPosition.Y + 7)) : new Vector2((BarrelTipPosition.X - 10), (BarrelTipPosition.Y + 7)); } }

        internal override Vector2 BarrelPosition { get { return FaceDirection == FaceDirection.Right ? new Vector2(Position.X + 50, Position.Y) : new Vector2(Position.X - 50, Position.Y); } }

        internal override SpecialAbility SpecialAbility { get { return SpecialAbility.Phase; } }

        internal override List<Type> WeaponTypes { get { return m_WeaponTypes; } }

        internal override bool IsTrialFighter { get { return false; } }

        private float m_ShieldHoldEnergy;
        /// <summary>
        /// This flag is kept across calls, so rapid fire continues until energy drops below 75.
        /// </summary>
        private bool m_IsUsingRapid;
        private List<Type> m_WeaponTypes;
    }
}
