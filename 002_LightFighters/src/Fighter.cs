/*
 * Simulates one turret in a two-fighter duel: vertical movement inside a fixed band, charged
 * shots, shields, boost, timed power-ups, special abilities and incoming damage. Control code,
 * such as a derived class's DoIntelligence, calls the action methods and flag setters. Once per
 * frame, Update then counts down every timer, charges or spends the shared Energy, and advances
 * bullets, health and energy. Draw renders the state and returns the barrel to idle when the fire
 * animation ends. Energy links all the actions: firing, shields, boost and specials spend it, and
 * several setters refuse to act below a threshold. Derived classes supply textures, barrel
 * animations, anchor positions, the special ability and the weapon list.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Light_Fighters
{
    internal abstract class Fighter
    {
        #region Fields

        #region Global Fields

        /// <summary>
        /// Set by ApplyPowerUp and cleared by Update once m_PowerUpTimer has run out, so a power-up
        /// that sets no timer lasts only until the next Update.
        /// </summary>
        private PowerUpType m_ActivePowerUp = PowerUpType.None;
        /// <summary>
        /// True while a special ability is running; IsPhased, IsAbsorbing, IsReflecting and
        /// DrawSpecialIcon all read it together with the SpecialAbility override.
        /// </summary>
        private bool m_IsSpecialActive = false;
        private bool m_IsFrozen = false;
        private const float m_ChargeEnergyBoost = 0.07f;
        /// <summary>
        /// Toggled every 250 ms during the last three seconds of a timed special; while false, Draw
        /// skips all special and distortion icons.
        /// </summary>
        private bool m_IconBlinkOn = true;
        /// <summary>
        /// Energy added on each Update, doubled while charging; the constructor sets it to 0.17.
        /// </summary>
        private float m_EnergyRechargeRate;

        private Health m_Health;

        private Texture2D m_OverlayTexture;

        private bool m_IsTrialFighter;
        private Vector2 m_Position;
        private Texture2D m_TurretTexture;

        private AnimationPlayer m_BarrelChargeAnimationPlayer;
        private AnimationPlayer m_BarrelFireAnimationPlayer;
        private AnimationPlayer m_ChargingAnimationPlayer;

        private AnimationPlayer m_SpecialtyAnimationPlayer;
        #endregion

        #region Local Fields

        private float m_Velocity;
        private bool m_IsCharging;
        /// <summary>
        /// Every bullet this fighter has fired; Update and Draw iterate it each frame, and Reset
        /// replaces it with an empty list.
        /// </summary>
        private List<Bullet> m_Bullets;
        /// <summary>
        /// Grows by ChargeRate on each Update while charging and drops to 0 otherwise;
        /// GetWeaponSize and Draw read it.
        /// </summary>
        private float m_ChargeValue;
        private float m_ChargeRate;
        private Weapon m_ActiveWeapon;
        private FaceDirection m_FaceDirection;
        private Energy m_Energy;
        private float m_DeathPercent;
        private StatsManager m_StatsManager;
        private bool m_IsBoosting;
        /// <summary>
        /// Boost fuel: set to 100 when a boost starts and reduced by 4 on each Update; the boost
        /// ends once it reaches zero or below.
        /// </summary>
        private float m_BoostEnergy;
        private bool m_AreShieldsUp;
        private Texture2D m_ShieldsTexture;
        private AIPersonality m_Personality;
        private bool m_IsAI;
        private Animation m_ChargeAnimation;
        /// <summary>
        /// Shots fired per weapon type, counted by Fire and emptied by Reset.
        /// </summary>
        internal Dictionary<Weapon, int> m_WeaponToFireCountDictionary;

        private AmorAbsorptionRate m_ArmorPercent;

        /// <summary>
        /// Remaining slow-down time after a Freezing hit; when it runs out, Update restores
        /// velocity to 4.
        /// </summary>
        private TimeSpan m_FreezeCounter;
        /// <summary>
        /// Countdown for timed specials (Agility, Phase, Absorb, Reflect); when it is not positive,
        /// Update ends the special.
        /// </summary>
        private TimeSpan m_SpecialTimer;
        /// <summary>
        /// While positive, new bullets are created distorted and the distort icon is drawn; Distort
        /// sets it to 7 seconds.
        /// </summary>
        private TimeSpan m_DistortionTimer;
        private TimeSpan m_BlinkDelay;

        /// <summary>
        /// Direction flags whose setters keep them opposite; MoveTurret flips them at the edges of
        /// the movement band.
        /// </summary>
        internal bool m_IsMovingUp;
        internal bool m_IsMovingDown;

        /// <summary>
        /// AI-only cooldown between alternate-weapon shots; Update pins it to exactly zero once it
        /// runs out, because Fire checks for equality with zero.
        /// </summary>
        private TimeSpan m_FireDelay;
        #endregion

        #endregion

  #region Internal Variables

        /// <summary>
        /// Per-pixel texture colours; null until SetColorData fills them.
        /// </summary>
        internal Color[] m_ColorData;
        internal Color[] m_ShieldColorData;
        /// <summary>
        /// Barrel animations assigned by derived classes; the BarrelAnimation property switches
        /// among the idle, charge and fire ones.
        /// </summary>
        internal Animation m_BarrelIdleAnimation;
        internal Animation m_BarrelChargeAnimation;
        internal Animation m_BarrelFireAnimation;
        internal Animation m_BarrelAnimation;
        internal Animation m_BarrelAnimationLarge;
        /// <summary>
        /// Captured at construction so Reset can put the fighter back where it began.
        /// </summary>
        private Vector2 m_StartPosition;
        private Color m_ExplosionColor;

        private bool m_HasBegunDying;

        private TimeSpan m_PowerUpTimer;

        /// <summary>
        /// Per-frame decision logic for AI fighters, given the opposing fighter to react to.
        /// </summary>
        internal abstract void DoIntelligence(Fighter enemyTurret);
        #endregion

        #region Constructors

        /// <summary>
        /// Builds fresh sub-objects and sets default armour, recharge rate and velocity, then calls
        /// Initialize to pick up the shared shield texture and charge effect from
        /// FighterContentManager.
        /// </summary>
        internal Fighter(Vector2 position, FaceDirection faceDirection, bool isAI)
        {
            ArmorPercent = AmorAbsorptionRate.Zero;
            EnergyRechargeRate = 0.17f;
            m_WeaponToFireCountDictionary = new Dictionary<Weapon, int>();
            Bullets = new List<Bullet>();
            m_BarrelFireAnimationPlayer = new AnimationPlayer();
            m_BarrelChargeAnimationPlayer = new AnimationPlayer();
            m_ChargingAnimationPlayer = new AnimationPlayer();
            m_SpecialtyAnimationPlayer = new AnimationPlayer();
            m_StatsManager = new StatsManager(StatsCategory.Turret);
            m_Health = new Health();
            this.Position = position;
            this.FaceDirection = faceDirection;
            m_ColorData = null;
            m_Energy = new Energy();
            m_DeathPercent = 0;
            m_IsAI = isAI;
            Velocity = 4;
            m_StartPosition = position;
            m_FreezeCounter = TimeSpan.Zero;
            Initialize();
        }

        #endregion



        /// <summary>
        /// Returns the fighter to its start position with new health, energy, stats, bullet list
        /// and per-weapon counts, and clears every action flag and timer. It keeps the weapon,
        /// textures, armour and recharge rate. m_ActivePowerUp is not reset directly, but
        /// m_PowerUpTimer is zeroed, so the next Update clears it.
        /// </summary>
        internal void Reset()
        {
            Bullets = new List<Bullet>();
            m_BarrelFireAnimationPlayer = new AnimationPlayer();
            m_BarrelChargeAnimationPlayer = new AnimationPlayer();
            m_StatsManager = new StatsManager(StatsCategory.Turret);
            m_WeaponToFireCountDictionary = new Dictionary<Weapon, int>(); 
            m_Health = new Health();
            this.Position = m_StartPosition;
            this.FaceDirection = this.FaceDirection;
            m_Energy = new Energy();
            m_DeathPercent = 0;
            m_IsAI = this.IsAI;
            this.Velocity = 4;
            this.BarrelAnimation = m_BarrelIdleAnimation;
            this.IsCharging = false;
            // Called before the flag clearing below, so an active Agility special also gets its
            // velocity restored.
            this.TurnOffSpecialAbility();
            AreShieldsUp = false;
            m_HasBegunDying = false;
            m_IsBoosting = false;
            m_IsMovingDown = false;
            m_IsMovingUp = false;
            m_IsSpecialActive = false;
            m_IsFrozen = false;
            m_DistortionTimer = TimeSpan.Zero;
            m_PowerUpTimer = TimeSpan.Zero;
            m_FireDelay = TimeSpan.Zero;
        }

        /// <summary>
        /// Loads assets shared by all fighters from the content manager and selects the idle barrel
        /// animation.
        /// </summary>
        internal void Initialize()
        {
            m_ShieldsTexture = FighterContentManager.TurretShieldsTexture;
            m_ChargeAnimation = FighterContentManager.ChargeEffectAnimation;
            BarrelAnimation = m_BarrelIdleAnimation;
        }

        /// <summary>
        /// Advances one frame. Timers count down by the frame's elapsed time, then charge, boost
        /// and shield upkeep are applied, bullets, health and energy are updated, and energy is
        /// recharged last. Each timer is tested before it is decremented, so a state stays active
        /// for the frame in which its timer crosses zero and ends on the following one.
        /// </summary>
        internal virtual void    Update(GameTime gameTime, Vector2 enemyPosition)
        {
            //SPECIALTY POWER UPS AND TIMERS
            if (m_PowerUpTimer > TimeSpan.Zero)
            {
                m_PowerUpTimer = m_PowerUpTimer.Subtract(gameTime.ElapsedGameTime);
            }
            else 
            {
                m_ActivePowerUp =  PowerUpType.None;
            }

                if (m_FireDelay > TimeSpan.Zero)
                {
                    m_FireDelay = m_FireDelay.Subtract(gameTime.ElapsedGameTime);
                }
                else
                    m_FireDelay = TimeSpan.Zero;

                if (m_DistortionTimer > TimeSpan.Zero)
                {
                    // The whole elapsed time of the frame is subtracted.
                    m_DistortionTimer = m_DistortionTimer.Subtract( gameTime.ElapsedGameTime);
                }
                if (m_IsSpecialActive)
                {
                    if (m_SpecialTimer > TimeSpan.Zero)
                    {
                        m_SpecialTimer = m_SpecialTimer.Subtract(gameTime.ElapsedGameTime);
                        // In the final three seconds of a special, m_BlinkDelay adds up frame time
                        // and flips the icon every 250 ms, so the icon flashes as a warning.
                        if (m_SpecialTimer <= new TimeSpan(0, 0, 3))
                        {
                            m_BlinkDelay = m_BlinkDelay.Add(gameTime.ElapsedGameTime);
                            if (m_BlinkDelay >= new TimeSpan(0, 0, 0, 0, 250))
                            {
                                m_BlinkDelay = TimeSpan.Zero;
                                if (m_IconBlinkOn)
                                {
                                    m_IconBlinkOn = false;
                                }
                                else
                                    m_IconBlinkOn = true;
                            }
                        }
                    }
                    else
                    {
                        // Turning the ability off also restores velocity for Agility; the blink
                        // delay is cleared and the icon turned on so the next activation starts a
                        // fresh blink cycle.
                        TurnOffSpecialAbility();
                        m_BlinkDelay = TimeSpan.Zero;
                        m_IconBlinkOn = true;
                    }
                }

                // A freeze ends only through this countdown, which always restores velocity to 4,
                // whatever the velocity was before the freeze.
                if (m_IsFrozen)
                {
                    if (m_FreezeCounter > TimeSpan.Zero)
                    {
                        m_FreezeCounter =  m_FreezeCounter.Subtract( gameTime.ElapsedGameTime);
                    }
                    else
                    {
                        m_IsFrozen = false;
                        this.Velocity = 4;
                    }
                }

            //CHARGE
                if (this.IsCharging)
                {
                    m_ChargeValue += this.ChargeRate;
                }
                else
                    this.m_ChargeValue = 0;

            //BOOST
                if (m_IsBoosting)
                {
                    if (m_BoostEnergy <= 0)
                    {
                        m_IsBoosting = false;
                        m_BoostEnergy = 0;
                    }
                    m_BoostEnergy -= 4;
                }

            //SHIELDS 
                if (AreShieldsUp)
                {
                    // Shields drop once energy falls to 0.2 or below, but the upkeep below is
                    // still charged in that same frame.
                    if(m_Energy.EnergyPoints <= .2)
                    {
                        m_AreShieldsUp = false;
                    }

                    m_Energy.LoseEnergy(GameConstants.ShieldEnergyRequirement, this.ActivePowerUp);
                }

            //BULLETS
            foreach (Bullet b in Bullets)
            {
                b.Update(gameTime, enemyPosition);
            }

            //HEALTH
            m_Health.Update(gameTime, Position, Texture.Width, FaceDirection);

            //ENERGY
            m_Energy.Update(gameTime, Position, Texture.Width, FaceDirection);

                // Recharge happens after shield upkeep, so holding shields costs the upkeep minus
                // the recharge each frame.
                if (IsCharging)
                {
                    m_Energy.AddEnergy(m_EnergyRechargeRate * 2);
                }
                else
                    m_Energy.AddEnergy(m_EnergyRechargeRate);
        }

        /// <summary>
        /// Renders a living fighter: the body (faded when phased), the barrel animation, any Absorb
        /// or Reflect effect, the charge glow, the shields, the special icons, the bullets and,
        /// unless displayMode is set, the health and energy bars. Nothing is drawn once IsDead is
        /// true, including bullets still in flight.
        /// </summary>
        internal virtual void Draw(GameTime gameTime, SpriteBatch spriteBatch, int alphaSeed, bool displayMode)
        {
            if (!IsDead)
            {
                Color fighterColor = Color.White;
                if(m_IsSpecialActive && this.SpecialAbility == SpecialAbility.Phase)
                    fighterColor = Color.FromNonPremultiplied(255, 255, 255, 50);

                spriteBatch.Draw(this.Texture, Position, null, fighterColor, Rotation, Origin, 1, SpriteEffects.None, 0);
                // Whatever barrel animation is current (idle, charge or fire) plays through the
                // fire player; switching animations resets this player through the BarrelAnimation
                // setter.
                m_BarrelFireAnimationPlayer.PlayAnimation(BarrelAnimation);
                m_BarrelFireAnimationPlayer.Draw(gameTime, spriteBatch, BarrelPosition, Rotation, SpriteEffects.None, fighterColor);

                if (IsSpecialActive)
                {
                    if (this.SpecialAbility == SpecialAbility.Absorb)
                    {
                        m_SpecialtyAnimationPlayer.PlayAnimation(FighterContentManager.AbsorbAnimation);
                        m_SpecialtyAnimationPlayer.Draw(gameTime, spriteBatch, ShieldPosition, Rotation, SpriteEffects.None, Color.White);
                    }
                    else if (this.SpecialAbility == SpecialAbility.Reflect)
                    {
                        m_SpecialtyAnimationPlayer.PlayAnimation(FighterContentManager.ReflectAnimation);
                        m_SpecialtyAnimationPlayer.Draw(gameTime, spriteBatch, ShieldPosition, Rotation, SpriteEffects.None, Color.White);
                    }
                }

                // Because && binds tighter than ||, the glow shows either while charging past 5 or
                // at any time the Power power-up is active. The Power glow is white and drawn at
                // the body position.
                if (IsCharging && ChargeValue > 5 || ActivePowerUp == PowerUpType.Power)
                {
                    Color chargeColor = Color.Yellow;
                    Vector2 location = Vector2.Zero;
                    
                    if (ActivePowerUp == PowerUpType.Power)
                    {
                        chargeColor = Color.White;
                        location = Position;
                    }
                    else
                    {
                        location = this.ChargePosition;
                    }


                    m_ChargingAnimationPlayer.PlayAnimation(m_ChargeAnimation);
                    m_ChargingAnimationPlayer.Draw(gameTime, spriteBatch, location, Rotation, SpriteEffects.None, chargeColor);
                }

                if (this.AreShieldsUp)
                {
                    spriteBatch.Draw(m_ShieldsTexture, ShieldPosition, null, Color.White, this.Rotation, ShieldOrigin, 1, SpriteEffects.None, 0);
                }

                // When the barrel animation finishes, the barrel goes back to idle. That
                // assignment does nothing if the barrel is already idle.
                if (m_BarrelFireAnimationPlayer.IsAnimationOver)
                {
                    this.EndFire();
                }

                // The icon flag is toggled by Update only while a special ability is in its final
                // three seconds, and turned back on when the ability ends.
                if (m_IconBlinkOn)
                {
                    DrawSpecialIcon(spriteBatch);
                }
             
                
                foreach (Bullet b in Bullets)
                {
                    b.Draw(gameTime, spriteBatch, alphaSeed);
                }

                if (!displayMode)
                {
                    m_Health.Draw(spriteBatch, alphaSeed);
                    m_Energy.Draw(spriteBatch, ActivePowerUp);
                }

            }
        }

        /// <summary>
        /// Draws the icon for an active Absorb, Reflect or Agility special at PowerUpIconPosition,
        /// and the distortion icon beside it while distorted. Other abilities get no icon.
        /// </summary>
        private void DrawSpecialIcon(SpriteBatch spriteBatch)
        {
            if (IsSpecialActive)
            {
                if (this.SpecialAbility == SpecialAbility.Absorb)
                {
                    spriteBatch.Draw(MiscObjectContentManager.AbsorbIcon, PowerUpIconPosition, Color.White);
                }
                else if (this.SpecialAbility == SpecialAbility.Reflect)
                {
                    spriteBatch.Draw(MiscObjectContentManager.Reflect, PowerUpIconPosition, Color.White);
                }
                else if (this.SpecialAbility == SpecialAbility.Agility)
                {
                    spriteBatch.Draw(MiscObjectContentManager.SpeedIcon, PowerUpIconPosition, Color.White);
                }
            }
            if (m_DistortionTimer > TimeSpan.Zero)
            {
                spriteBatch.Draw(MiscObjectContentManager.DistortIcon, DistortedIconPosition, Color.White);
            }
        }

        /// <summary>
        /// Ending Agility resets velocity to the base 4 and drops any other change to velocity,
        /// such as an active freeze slow-down.
        /// </summary>
        internal void TurnOffSpecialAbility()
        {
            m_IsSpecialActive = false;
            if (this.SpecialAbility == SpecialAbility.Agility)
            {
                this.Velocity = 4;
            }
        }

        /// <summary>
        /// Fires the current weapon unless the fighter is phased, reflecting, absorbing or
        /// shielded. The bullet's size comes from the charge built so far. The shot succeeds only
        /// if energy is strictly greater than the bullet's cost, and AI fighters must also wait for
        /// m_FireDelay. A successful shot adds the bullet, plays its sound, spends energy, and
        /// updates the stats and per-weapon counts.
        /// </summary>
        internal virtual    void             Fire(GameAction action)
        {
            if (!IsPhased && !IsReflecting && !IsAbsorbing && !this.AreShieldsUp)
            {
                // The fire animation is selected before the energy check, so a shot refused for
                // lack of energy still animates the barrel.
                BarrelAnimation = m_BarrelFireAnimation;
                Bullet firedBullet;
                WeaponSize size;
                size = GetWeaponSize();
                firedBullet = GetBulletType(size);

                // A Power power-up makes the bullet deal five times its damage; it does not change
                // the bullet's energy cost.
                if (ActivePowerUp == PowerUpType.Power)
                    firedBullet.DamageMultiplier = 5;

                if (this.Energy.EnergyPoints > firedBullet.RequiredEnergy)
                {
                    // Charging stops only after the energy check passes, so a refused shot keeps
                    // the charge building.
                    IsCharging = false;

                    if (!IsAI || (IsAI && m_FireDelay == TimeSpan.Zero))
                    {
                        // Only AI alternate-weapon shots start the 250 ms cooldown; human players
                        // and primary AI shots are never delayed.
                        if ((action == GameAction.FireAltActive || action == GameAction.ReleasedAltWeapon) && IsAI)
                        {
                            m_FireDelay = new TimeSpan(0, 0, 0, 0, 250);
                        }

                        Bullets.Add(firedBullet);

                        if (GameMain.SoundFXOn)
                        {
                            if(firedBullet.Sound != null) firedBullet.Sound.Play();
                        }
                        this.Energy.LoseEnergy(firedBullet.RequiredEnergy, this.ActivePowerUp);
                        // First throws if the StatsManager has no BulletsFired stat, so the Turret
                        // stats category must include one.
                        this.StatsManager.Stats.Where(s => s.StatType == StatType.BulletsFired).First().IncrementValue(1);

                        if (m_WeaponToFireCountDictionary.ContainsKey(firedBullet.Type))
                        {
                            int fireCount = 0;
                            m_WeaponToFireCountDictionary.TryGetValue(firedBullet.Type, out fireCount);
                            fireCount++;
                            m_WeaponToFireCountDictionary[firedBullet.Type] = fireCount;
                        }
                        else
                        {
                            m_WeaponToFireCountDictionary.Add(firedBullet.Type, 1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Charge of 25 or less gives a small shot; anything above gives a large one.
        /// </summary>
        internal WeaponSize GetWeaponSize()
        {
            WeaponSize size;

            if (this.ChargeValue <= 25)
            {
                size = WeaponSize.Small;
            }
            else
            {
                size = WeaponSize.Large;
            }
            return size;
        }

        /// <summary>
        /// Creates the bullet for ActiveWeapon at the barrel tip, facing the same way as the
        /// fighter and distorted while the distortion timer runs. An unmatched weapon value falls
        /// back to CrimsonBolt.
        /// </summary>
        internal Bullet GetBulletType(WeaponSize size)
        {
            Bullet bullet;
            bool isDistorted = false;
            if (m_DistortionTimer > TimeSpan.Zero)
                isDistorted = true;

            switch (ActiveWeapon)
            {
                case Weapon.CrimsonBolt:
                    bullet = new CrimsonBolt(size, BarrelTipPosition, FaceDirection, isDistorted);
                    break;
                case Weapon.StaticBlaster:
                    bullet = new StaticBlaster(size, BarrelTipPosition, FaceDirection, isDistorted);
                    break;
                case Weapon.PulseCannon:
                    bullet = new PulseCannon(size, BarrelTipPosition, FaceDirection, isDistorted);
                    break;
                case Weapon.CorrosiveAcid:
                    bullet = new CorrosiveAcid(size, BarrelTipPosition, FaceDirection, isDistorted);
                    break;
                case Weapon.NanoOrb:
                    bullet = new NanoOrb(size, BarrelTipPosition, FaceDirection, isDistorted);
                    break;
                case Weapon.EmeraldBeam:
                    bullet = new EmeraldBeam(size, BarrelTipPosition, FaceDirection, isDistorted);
                    break;
                case Weapon.EnergyCyclone:
                    bullet = new EnergyCyclone(size, BarrelTipPosition, FaceDirection, isDistorted);
                    break;
                case Weapon.NebulaWave:
                    bullet = new NebulaWave(size, BarrelTipPosition, FaceDirection, isDistorted);
                    break;
                case Weapon.DrainingVortex:
                    bullet = new DrainingVortex(size, BarrelTipPosition, FaceDirection, isDistorted);
                    break;
                case Weapon.VampireRing:
                    bullet = new VampireRing(size, BarrelTipPosition, FaceDirection, isDistorted);
                    break;
                case Weapon.IceBlast:
                    bullet = new IceBlast(size, BarrelTipPosition, FaceDirection, isDistorted);
                    break;
                case Weapon.PlasmaBeam:
                    bullet = new PlasmaBeam(size, BarrelTipPosition, FaceDirection, isDistorted);
                    break;
                default:
                    bullet = new CrimsonBolt(size, BarrelTipPosition, FaceDirection, isDistorted);
                    break;
            }

            return bullet;
        }

        /// <summary>
        /// Picks an index from 0 to 6 inclusive; any value that is not a defined TurretType becomes
        /// Falcon.
        /// </summary>
        internal static TurretType ChooseRandomAITurret()
        {
            Random random = new Random();
            TurretType randTurret;
            int randIndex = 0;

            randIndex = random.Next(0, 7);

            if (Enum.IsDefined(typeof(TurretType), randIndex))
            {
                randTurret = (TurretType)randIndex;
            }
            else
            {
                randTurret = TurretType.Falcon;
            }

            return randTurret;
        }       

        #region Public Methods

        /// <summary>
        /// Pi turns a left-facing fighter 180 degrees, so sprites and bounding boxes share one
        /// texture for both sides.
        /// </summary>
        internal float Rotation
        {
            get
            {
                if (FaceDirection == FaceDirection.Left)
                {
                    return MathHelper.Pi;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Shows the charge animation unless shields are up; the charge value itself is built by
        /// Update through IsCharging.
        /// </summary>
        internal virtual void BeginCharge(GameAction action)
        {
            if (!AreShieldsUp)
            {
                BarrelAnimation = m_BarrelChargeAnimation;
            }
        }

        internal void EndFire()
        {
            BarrelAnimation = m_BarrelIdleAnimation;
        }

        /// <summary>
        /// Moves the fighter by Velocity and clamps Y to the range 125 to 594. Reaching either
        /// limit flips the direction flags, so a caller that follows them bounces between the
        /// edges. Example: at Y 127 with velocity 4, moving up clamps to 125, which sets
        /// IsMovingDown.
        /// </summary>
        internal        void                    MoveTurret(bool movingUp)
        {
            if(movingUp)
            {
                this.Position = new Vector2(this.Position.X, MathHelper.Clamp(this.Position.Y - this.Velocity, 125f, 594f));
                if (this.Position.Y == 125f)
                {
                    this.IsMovingDown = true;
                }
            }
            else
            {
                this.Position = new Vector2(this.Position.X, MathHelper.Clamp(this.Position.Y + this.Velocity, 125f, 594f));
                if (this.Position.Y == 594f)
                {
                    this.IsMovingUp = true;
                }
            }
        }

        /// <summary>
        /// Reads the texture pixels once; the later calls keep the cached array.
        /// </summary>
        internal        void SetColorData()
        {
            if (m_ColorData == null)
            {
                m_ColorData = new Color[Texture.Width * Texture.Height];
                Texture.GetData(m_ColorData);
            }
        }

        /// <summary>
        /// Transforms the four corners of a local rectangle and returns the axis-aligned box that
        /// encloses them. Casting to int truncates, so the result can be one pixel smaller than the
        /// exact extents.
        /// </summary>
        internal        static                  Rectangle CalculateBoundingRectangle(Rectangle rectangle, Matrix transform)
        {
            // Get all four corners in local space
            Vector2 leftTop = new Vector2(rectangle.Left, rectangle.Top);
            Vector2 rightTop = new Vector2(rectangle.Right, rectangle.Top);
            Vector2 leftBottom = new Vector2(rectangle.Left, rectangle.Bottom);
            Vector2 rightBottom = new Vector2(rectangle.Right, rectangle.Bottom);

            // Transform all four corners into work space
            Vector2.Transform(ref leftTop, ref transform, out leftTop);
            Vector2.Transform(ref rightTop, ref transform, out rightTop);
            Vector2.Transform(ref leftBottom, ref transform, out leftBottom);
            Vector2.Transform(ref rightBottom, ref transform, out rightBottom);

            // Find the minimum and maximum extents of the rectangle in world space
            Vector2 min = Vector2.Min(Vector2.Min(leftTop, rightTop),
                                      Vector2.Min(leftBottom, rightBottom));
            Vector2 max = Vector2.Max(Vector2.Max(leftTop, rightTop),
                                      Vector2.Max(leftBottom, rightBottom));

            // Return that as a rectangle
            return new Rectangle((int)min.X, (int)min.Y, (int)(max.X - min.X), (int)(max.Y - min.Y));
        }

        /// <summary>
        /// Applies incoming damage and returns the amount the attacker steals. With bypassShields
        /// the damage goes straight to Health and nothing is stolen. An active Absorb special heals
        /// half the damage instead. Otherwise bullet abilities apply (freeze, and health or energy
        /// leech), shields turn damage into an energy cost, and what remains reaches Health through
        /// ArmorPercent.
        /// </summary>
        internal        float                   LoseHealth(float damage, List<BulletAbility> abilityList, bool bypassShields, WeaponSize size)
        {
            float healthStolen = 0;
            if (!bypassShields)
            {
                if (m_IsSpecialActive && this.SpecialAbility == SpecialAbility.Absorb)
                {
                    this.Health.AddHealth(damage / 2);
                }
                else 
                {
                    if (abilityList != null && !this.AreShieldsUp)
                    {
                        if (abilityList.Contains(BulletAbility.Freezing))
                        {
                            // An active Agility special makes the fighter immune to freezing. A
                            // small hit slows it by 0.2 and a large one by 0.8, and either
                            // restarts the 5-second freeze.
                            if (this.SpecialAbility != SpecialAbility.Agility || (this.SpecialAbility == SpecialAbility.Agility && !m_IsSpecialActive))
                            {
                                if (size == WeaponSize.Small)
                                {
                                    this.Velocity -= .2f;
                                }
                                else
                                {
                                    this.Velocity -= .8f;
                                }
                                m_FreezeCounter = new TimeSpan(0, 0, 0, 5);
                                m_IsFrozen = true;
                            }
                        }

                        if (abilityList.Contains(BulletAbility.HealthLeech))
                            healthStolen = damage / 2;
                    }
                    else 
                    {
                        // When shields are up, health leech steals a quarter of the damage instead
                        // of half; a null ability list steals nothing.
                        if (abilityList != null && abilityList.Contains(BulletAbility.HealthLeech))
                            healthStolen = damage / 4;
                    }

                    // Energy leech replaces any health-leech amount computed above with the fixed
                    // EnergyLeechAmount.
                    if (abilityList != null && abilityList.Contains(BulletAbility.EnergyLeech))
                    {
                        this.Energy.LoseEnergy(GameConstants.EnergyLeechAmount, PowerUpType.None);
                        healthStolen = GameConstants.EnergyLeechAmount;
                    }

                    // Shields cost 1.3 energy per point of damage. Example: 10 damage with 50
                    // energy costs 13 energy and no health. With only 5 energy, damage falls to 5
                    // and a drain of MaxEnergy is requested.
                    if (this.AreShieldsUp)
                    {
                        //absorb from shield
                        if(this.Energy.EnergyPoints >= damage * 1.3f)
                        {
                            this.Energy.LoseEnergy(damage * 1.3f, this.ActivePowerUp);
                            damage = 0;
                        }
                        else
                        {
                            damage -= this.Energy.EnergyPoints;
                            this.Energy.LoseEnergy(GameConstants.MaxEnergy, this.ActivePowerUp);
                        }
                            
                        
                    }
                    
                    if (damage > 0)
                        this.Health.LoseHealth(damage, ArmorPercent);
                }
            }
            else
            {
                this.Health.LoseHealth(damage, ArmorPercent);
            }
            return healthStolen;
        }

        /// <summary>
        /// Energy refills at once and sets no timer, so Update clears it on the next frame if no
        /// timer is running. Power lasts 15 seconds. Any other type is only recorded.
        /// </summary>
        internal        void                    ApplyPowerUp(PowerUpType type)
        {
            m_ActivePowerUp = type;
            if (type == PowerUpType.Energy)
            {
                this.Energy.AddEnergy(GameConstants.MaxEnergy);
            }
            else if (type == PowerUpType.Power)
            {
                m_PowerUpTimer = new TimeSpan(0, 0, 15);
            }
        }

        /// <summary>
        /// Starts the fighter's special ability if it has at least 60 energy and no special is
        /// running. Heal costs nothing at 100 health or more and sets no timer, so the next Update
        /// ends it. Distortion returns its own value, leaving the caller to act on it. Every other
        /// case returns None.
        /// </summary>
        internal        SpecialAbility          DoSpecialAbility()
        {
            if (this.Energy.EnergyPoints >= 60f && !IsSpecialActive)
            {
                if (this.SpecialAbility != SpecialAbility.Heal || (this.SpecialAbility == SpecialAbility.Heal && this.Health.HealthPoints < 100f))
                {
                    this.Energy.LoseEnergy(60f, PowerUpType.None);
                }
                m_IsSpecialActive = true;

                switch (this.SpecialAbility)
                {
                    case SpecialAbility.Heal:
                        if(this.Health.HealthPoints < 100f)
                            this.Health.AddHealth(10f);
                        break;
                    case SpecialAbility.Agility:
                        this.Velocity = 6f;
                        m_SpecialTimer = new TimeSpan(0, 0, 0, 10);
                        break;
                    case SpecialAbility.Phase:
                        m_SpecialTimer = new TimeSpan(0, 0, 0, 5);
                        break;
                    case SpecialAbility.Distortion:
                        return SpecialAbility.Distortion;
                    case SpecialAbility.Absorb:
                    case SpecialAbility.Reflect:
                        m_SpecialTimer = new TimeSpan(0,0,0, 10);
                        // Absorb and Reflect replace the shields, so shields are lowered, and the
                        // AreShieldsUp setter refuses to raise them while either special is
                        // running.
                        AreShieldsUp = false;
                        break;
                }
            }
            return SpecialAbility.None;
        }

        /// <summary>
        /// Starts or restarts a 7-second distortion; while it runs, this fighter's new bullets are
        /// created distorted.
        /// </summary>
        internal        void                    Distort()
        {
            m_DistortionTimer = new TimeSpan(0, 0, 7);
        }

        #endregion

        #region Properties

        internal SoundEffect ExplosionSound
        {
            get { return SoundContentManager.FighterExplosionSound; }
        }

        internal Color[] ColorData
        {
            get { return m_ColorData; }
        }

        /// <summary>
        /// Reads the shield texture pixels on first access and caches them.
        /// </summary>
        internal        Color[] ShieldColorData
        {
            get 
            {
                if (m_ShieldColorData == null)
                {
                    m_ShieldColorData = new Color[ShieldTexture.Width * ShieldTexture.Height];
                    ShieldTexture.GetData(m_ShieldColorData);
                }
                return m_ShieldColorData;
            }
        }

        internal        List<Bullet> Bullets
        {
            get { return m_Bullets; }
            set { m_Bullets = value; }
        }
        /// <summary>
        /// World-space box of the body texture. It is rotated about its centre, so for a
        /// left-facing fighter the box keeps the same size and stays centred on Position.
        /// </summary>
        internal        Rectangle BoundingRectangle
        {
            get
            {
                Matrix turretTransform = Matrix.CreateTranslation(new Vector3(-Origin, 0)) *
                                         Matrix.CreateRotationZ(Rotation) *
                                         Matrix.CreateTranslation(new Vector3(Position, 0));
                return CalculateBoundingRectangle(new Rectangle(0, 0, Texture.Width, Texture.Height), turretTransform);
            }
        }

        /// <summary>
        /// Centre of the texture, using integer division; Position is therefore the sprite's
        /// centre.
        /// </summary>
        internal Vector2 Origin
        {
            get { return new Vector2(Texture.Width / 2, Texture.Height / 2); }
        }
        internal Vector2 ShieldOrigin
        {
            get { return new Vector2(ShieldTexture.Width / 2, ShieldTexture.Height / 2); }
        }

        internal virtual bool IsTrialFighter
        {
            get { return m_IsTrialFighter; }
        }

        internal Color ExplosionColor
        {
            get { return m_ExplosionColor; }
            set { m_ExplosionColor = value; }
        }

        /// <summary>
        /// The setter ignores assignments of the current value.
        /// </summary>
        internal Vector2 Position
        {
            get { return m_Position; }
            set 
            {
                if (m_Position != value)
                {
                    m_Position = value;
                }
            }
        }

        /// <summary>
        /// Defaults to Reflect for derived classes that do not override it.
        /// </summary>
        internal virtual SpecialAbility SpecialAbility
        {
            get { return SpecialAbility.Reflect; }
        }

        /// <summary>
        /// Anchors for the barrel, charge glow and bullet spawn point; each is zero unless a
        /// derived class overrides it.
        /// </summary>
        internal virtual Vector2 BarrelPosition
        {
            get { return Vector2.Zero; }
        }

        internal virtual Vector2 ChargePosition
        {
            get { return Vector2.Zero; }
        }

        internal virtual Vector2 BarrelTipPosition
        {
            get { return Vector2.Zero; }
        }

        internal Texture2D Texture
        {
            get { return m_TurretTexture; }
            set { m_TurretTexture = value; }
        }

        /// <summary>
        /// A change resets the barrel animation players so the new animation starts from its first
        /// frame. The charging player is not reset while any power-up is active, so the Power glow
        /// keeps running across barrel changes.
        /// </summary>
        internal Animation BarrelAnimation
        {
            get { return m_BarrelAnimation; }
            set 
            {
                if (m_BarrelAnimation != value)
                {
                    m_BarrelAnimation = value;
                    m_BarrelFireAnimationPlayer.Reset();
                    m_BarrelChargeAnimationPlayer.Reset();
                    if(m_ActivePowerUp == PowerUpType.None)
                        m_ChargingAnimationPlayer.Reset();
                }
            }
        }

        /// <summary>
        /// The stored base speed is clamped to the range 1.5 to 15, and boosting adds 4 on read.
        /// Example: base 4 while boosting reads as 8.
        /// </summary>
        internal        float                   Velocity
        {
            get
            {
                if (m_IsBoosting)
                {
                    return m_Velocity + 4;
                }
                return m_Velocity;
            }
            set { m_Velocity = MathHelper.Clamp(value, 1.5f, 15); }
        }

        /// <summary>
        /// Charging cannot be switched on while shields are up; the request is stored as false.
        /// </summary>
        internal        bool                    IsCharging
        {
            get { return m_IsCharging; }
            set 
            {
                if (value)
                {
                    if (this.AreShieldsUp)
                    {
                        m_IsCharging = false;
                    }
                    else
                    {
                        this.m_IsCharging = true;
                    }
                }
                else
                {
                    this.m_IsCharging = false;
                }
            }

        }

        internal        float                   ChargeValue
        {
            get { return m_ChargeValue; }
            set { m_ChargeValue = value; }
        }

        /// <summary>
        /// The rate is always 0.7; the getter overwrites the field on every read.
        /// </summary>
        internal float ChargeRate
        {
            get
            {
                m_ChargeRate = .7f;
                return m_ChargeRate;
            }
        }

        internal        Weapon                  ActiveWeapon
        {
            get { return m_ActiveWeapon; }
            set { m_ActiveWeapon = value; }
        }

        internal        FaceDirection           FaceDirection
        {
            get { return m_FaceDirection; }
            set 
            {
                m_FaceDirection = value;
            }
        }

        internal        bool                    IsPhased
        {
            get { 
                if(m_IsSpecialActive && this.SpecialAbility == SpecialAbility.Phase)
                    return true;
                return false;
            }
        }

        internal        bool                    IsAbsorbing
        {
            get {
                if (m_IsSpecialActive && this.SpecialAbility == SpecialAbility.Absorb)
                    return true;
                return false;
            }
        }
        internal        bool                    IsReflecting
        {
            get {
                if (m_IsSpecialActive && this.SpecialAbility == SpecialAbility.Reflect)
                    return true;
                return false;
            }
        }

        internal        Health                  Health
        {
            get { return m_Health; }
            set { m_Health = value; }
        }

        internal        Energy                  Energy
        {
            get { return m_Energy; }
            set { m_Energy = value; }
        }

        /// <summary>
        /// True only when health is exactly zero.
        /// </summary>
        internal        bool                    IsDead
        {
            get 
            {
                if (Health.HealthPoints == 0)
                    return true;
                return false;
            }
        }

        internal        StatsManager            StatsManager
        {
            get { return m_StatsManager; }
            set { m_StatsManager = value; }
        }

        /// <summary>
        /// Starting a boost needs at least 25 energy. It spends BoostEnergyRequirement, fills boost
        /// fuel to 100 and counts a TimesBoosted stat, which must exist. A refused request leaves
        /// the flag false. Stopping is always allowed.
        /// </summary>
        internal        bool                    IsBoosting
        {
            get { return m_IsBoosting; }
            set 
            {
                if (m_IsBoosting != value)
                {
                    if (value)
                    {
                        if (m_Energy.EnergyPoints >= 25f)
                        {
                            m_IsBoosting = value;
                            m_Energy.LoseEnergy(GameConstants.BoostEnergyRequirement, this.ActivePowerUp);
                            m_BoostEnergy = 100f;
                            this.StatsManager.Stats.Where(s => s.StatType == StatType.TimesBoosted).First().IncrementValue(1);
                        }
                    }
                    else if(!value)
                    {
                        m_IsBoosting = false;
                    }
                }
            }
        }

        /// <summary>
        /// Raising shields needs at least 20 energy and is refused while an Absorb or Reflect
        /// special runs. Lowering is always allowed. Every assignment, refused or not, puts the
        /// barrel back to its idle animation.
        /// </summary>
        internal        bool                    AreShieldsUp
        {
            get { return m_AreShieldsUp; }
            set 
            {
                if (value && this.Energy.EnergyPoints >= 20f)
                {
                    if (m_AreShieldsUp != value)
                    {
                        if(!this.IsSpecialActive || (IsSpecialActive && this.SpecialAbility != SpecialAbility.Absorb && this.SpecialAbility != SpecialAbility.Reflect))
                        {
                            m_AreShieldsUp = value;
                        }
                    }
                }
                else if(!value)
                {
                    m_AreShieldsUp = value;
                }

                this.BarrelAnimation = m_BarrelIdleAnimation;
            }
        }

        internal        Vector2                 ShieldPosition
        {
            get 
            {
                return new Vector2(this.Position.X, this.Position.Y);
            }
        }

        internal        Texture2D               ShieldTexture
        {
            get 
            {
                return m_ShieldsTexture;
            }
        }
        internal        Rectangle               ShieldBoundingRectangle
        {
            get
            {
                Matrix turretTransform = Matrix.CreateTranslation(new Vector3(-ShieldOrigin, 0)) *
                                            Matrix.CreateRotationZ(Rotation) *
                                            Matrix.CreateTranslation(new Vector3(Position, 0));
                return CalculateBoundingRectangle(new Rectangle(0, 0, ShieldTexture.Width, ShieldTexture.Height), turretTransform);
            }
        }

        internal        AIPersonality           AIPersonality
        {
            get { return m_Personality; }
            set { m_Personality = value; }
        }

        internal        bool                    IsAI
        {
            get { return m_IsAI; }
            set { m_IsAI = value; }
        }

        internal        bool                    HasBegunDying
        {
            get { return m_HasBegunDying; }
            set { m_HasBegunDying = value; }
        }

        internal PowerUpType ActivePowerUp
        {
            get { return m_ActivePowerUp; }
        }

        internal float EnergyRechargeRate
        {
            get { return m_EnergyRechargeRate; }
            set { m_EnergyRechargeRate = value; }
        }

        
        public bool IsSpecialActive
        {
            get { return m_IsSpecialActive; }
        }

        internal AmorAbsorptionRate ArmorPercent
        {
            get { return m_ArmorPercent; }
            set { m_ArmorPercent = value; }
        }

        /// <summary>
        /// Special icon position, 75 pixels toward the side the fighter is not facing and 75 pixels
        /// below its centre.
        /// </summary>
        public Vector2 PowerUpIconPosition 
        {
            get
            {
                if (this.FaceDirection == Light_Fighters.FaceDirection.Right)
                {
                    return new Vector2(Position.X - 75f, Position.Y + 75f);
                }
                else
                {
                    return new Vector2(Position.X + 75f, Position.Y + 75f);
                }
            }
        }

        /// <summary>
        /// Distortion icon position, 50 pixels toward the side the fighter is not facing, so it
        /// sits beside the special icon.
        /// </summary>
        public Vector2 DistortedIconPosition
        {
            get
            {
                if (this.FaceDirection == Light_Fighters.FaceDirection.Right)
                {
                    return new Vector2(Position.X - 50f, Position.Y + 75f);
                }
                else
                {
                    return new Vector2(Position.X + 50f, Position.Y + 75f);
                }
            }
        }

        /// <summary>
        /// The two direction setters keep the flags opposite: setting one flag to false sets the
        /// other to true.
        /// </summary>
        internal bool IsMovingDown
        {
            get { return m_IsMovingDown; }
            set 
            {
                m_IsMovingDown = value;
                if (value)
                {
                    m_IsMovingUp = false;
                }
                else
                    m_IsMovingUp = true;
            }
        }
        internal bool IsMovingUp
        {
            get { return m_IsMovingUp; }
            set 
            { 
                m_IsMovingUp = value;
                if (value)
                {
                    m_IsMovingDown = false;
                }
                else
                    m_IsMovingDown = true;
            }
        }
        /// <summary>
        /// Bullet types this fighter can use, supplied by each derived class.
        /// </summary>
        internal abstract List<Type> WeaponTypes { get; }

        
        #endregion


    }
}
