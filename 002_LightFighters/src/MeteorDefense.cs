/*
 * Runs a single-player survival mode in which one turret on the left rail shoots asteroids, mines
 * and power-ups that drift toward it, while a clock records how long it survives. Each frame,
 * Update does these steps in order: it advances the clock and the power-up and mine timers,
 * updates the entities and removes dead ones, runs the collision checks, and then adds asteroids
 * based on a weighted danger score and the elapsed time. SurvivalRating turns the clock into five
 * tiers, and that tier sets the tint of new asteroids, the colour of the timer and the text of the
 * final popup. Once the game is over, UpdateGameEnding destroys everything and shows a result
 * popup. When that popup completes, Update switches to PostGame and passes the stats to the
 * post-game menu. Bombs, fired from HandleAction, clear the whole field at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace Light_Fighters
{
    class MeteorDefense : Game
    {
        #region Fields

        /// <summary>
        /// Position of the "Survival Time:" label; Draw places the time value 290 pixels to the
        /// right of it on the same row.
        /// </summary>
        private Vector2 m_TimerPosition = new Vector2(400, 625);
        private Vector2 m_BombCountPosition = new Vector2(945, 625);

        /// <summary>
        /// Asteroids currently in play. Spawning in Update adds to it, and the purge loop in Update
        /// removes every entry whose IsAlive is false.
        /// </summary>
        private List<Asteroid> m_Asteroids;
        private Sprite m_LeftRailSprite;
        /// <summary>
        /// Kept after construction because new asteroids and popups are built from it during play.
        /// </summary>
        private ContentManager m_ContentManager;
        /// <summary>
        /// Grows only while the game is Started and IsInGame holds. It drives SurvivalRating, picks
        /// the spawning phase, and is written to the TotalTime stat when the game ends.
        /// </summary>
        private TimeSpan m_SurvivalCounter;
        private SpriteFont m_TimerFont;
        /// <summary>
        /// One shared generator for the power-up timer, the power-up type, the mine timer and every
        /// asteroid spawned during play.
        /// </summary>
        private Random ranGen;

        private List<PowerUp> m_PowerUps;
        /// <summary>
        /// Bombs left. Starts at 3, drops by one per left-bumper release, and rises by p.Bombs when
        /// a bomb power-up is shot.
        /// </summary>
        private int m_BombCount;
        /// <summary>
        /// Counts down to the next power-up. Each reset uses Next(1, 3), which returns 1 or 2, so
        /// power-ups arrive one or two minutes apart.
        /// </summary>
        private TimeSpan m_PowerUpCountDown;

        private List<Mine> m_Mines;
        /// <summary>
        /// Counts down to the next mine. Next(1, 15) returns 1 to 14, so each interval lasts 61 to
        /// 74 seconds.
        /// </summary>
        private TimeSpan m_MineCountDown;

        #endregion Fields

        /// <summary>
        /// Sets the mode flags, creates the lists and timers, and loads content. It then seeds six
        /// starting asteroids: three small, two medium and one large, which gives a DangerLevel of
        /// 3*2 + 2*3 + 4 = 16.
        /// </summary>
        internal MeteorDefense(ContentManager content,
            PlayerIndex leftPlayerIndex, PlayerIndex rightPlayerIndex)
            : base(leftPlayerIndex, rightPlayerIndex, StatsCategory.MeteorDefense)
        {
            this.IsMultiplayer = false;
            this.GameType = GameType.MeteorDefense;
            this.IsOneTurretGame = true;
            m_ContentManager = content;

            m_Asteroids = new List<Asteroid>();

            // Seeding from the tick count makes the spawn pattern differ from run to run.
            ranGen = new Random(Environment.TickCount);

            m_PowerUps = new List<PowerUp>();
            m_BombCount = 3;
            m_PowerUpCountDown = new TimeSpan(0, ranGen.Next(1, 3), 0);

            m_MineCountDown = new TimeSpan(0, 1, ranGen.Next(1, 15));
            // The game opens with one mine already in the list; later mines come only from the
            // countdown in Update.
            m_Mines = new List<Mine> { new Mine() };

            // Loads the rail sprite and timer font here so that Draw has them from the first
            // frame.
            this.LoadContent(content);

            // Each starting asteroid gets its own Random with a different seed offset. Random
            // objects built from the same seed produce the same sequence, so equal seeds would
            // give identical asteroids.
            this.Asteroids.Add(new Asteroid(content, AsteroidSize.Medium, new Random(Environment.TickCount + 99), Color.White));
            this.Asteroids.Add(new Asteroid(content, AsteroidSize.Small, new Random(Environment.TickCount + 48), Color.White));
            this.Asteroids.Add(new Asteroid(content, AsteroidSize.Small, new Random(Environment.TickCount + 58), Color.White));
            this.Asteroids.Add(new Asteroid(content, AsteroidSize.Small, new Random(Environment.TickCount + 69), Color.White));
            this.Asteroids.Add(new Asteroid(content, AsteroidSize.Medium, new Random(Environment.TickCount + 77), Color.White));
            this.Asteroids.Add(new Asteroid(content, AsteroidSize.Large, new Random(Environment.TickCount + 15), Color.White));
        }

        #region Private Properties

        private List<Asteroid> Asteroids
        {
            get { return m_Asteroids; }
            set { m_Asteroids = value; }
        }

        /// <summary>
        /// Weighted total of the field: small counts 2, medium 3 and large 4. Three small, two
        /// medium and one large gives 6 + 6 + 4 = 16. Update compares this against band limits to
        /// decide which sizes to add.
        /// </summary>
        internal Int32 DangerLevel
        {
            get
            {
                Int32 danger = 0;
                danger += (Asteroids.Where(a => a.Size == AsteroidSize.Small).Count() * 2);
                danger += (Asteroids.Where(a => a.Size == AsteroidSize.Medium).Count() * 3);
                danger += (Asteroids.Where(a => a.Size == AsteroidSize.Large).Count() * 4);

                return danger;
            }
        }

        /// <summary>
        /// Recounted on every read. Update reads these counts after earlier adds in the same
        /// branch, so the later tests already include asteroids added a moment before.
        /// </summary>
        internal Int32 LargeAsteroidCount
        {
            get
            {
                return Asteroids.Where(a => a.Size == AsteroidSize.Large).Count();
            }
        }

        internal Int32 MediumAsteroidCount
        {
            get
            {
                return Asteroids.Where(a => a.Size == AsteroidSize.Medium).Count();
            }
        }

        internal Int32 SmallAsteroidCount
        {
            get
            {
                return Asteroids.Where(a => a.Size == AsteroidSize.Small).Count();
            }
        }

        /// <summary>
        /// Returns 1 under 7 minutes, 2 from 7 up to 13, 3 from 13 up to 20, 4 from 20 up to 30,
        /// and 5 from 30 minutes on. The ranges together cover every TimeSpan, so the result is
        /// always 1 to 5 and the starting 0 is never returned. For example, 15 minutes gives 3.
        /// </summary>
        internal Int32 SurvivalRating
        {
            get
            {
                Int32 survivalRating = 0;
                if (m_SurvivalCounter < new TimeSpan(0, 7, 0))
                {
                    survivalRating = 1;
                }
                else if (m_SurvivalCounter >= new TimeSpan(0, 7, 0) && m_SurvivalCounter < new TimeSpan(0, 13, 0))
                {
                    survivalRating = 2;
                }
                else if (m_SurvivalCounter >= new TimeSpan(0, 13, 0) && m_SurvivalCounter < new TimeSpan(0, 20, 0))
                {
                    survivalRating = 3;
                }
                else if (m_SurvivalCounter >= new TimeSpan(0, 20, 0) && m_SurvivalCounter < new TimeSpan(0, 30, 0))
                {
                    survivalRating = 4;
                }
                else if (m_SurvivalCounter >= new TimeSpan(0, 30, 0))
                {
                    survivalRating = 5;
                }

                return survivalRating;
            }
        }

        #endregion Private Properties

        #region Private Methods
        /// <summary>
        /// Builds the left rail sprite at the screen origin from the shared structure textures and
        /// takes the timer font from the font manager, then lets the base class load the rest.
        /// </summary>
        internal override void LoadContent(ContentManager content)
        {
            m_LeftRailSprite = new Sprite(StructureContentManager.LeftRailTexture, StructureContentManager.LeftRailTextureGlow, new Vector2(0, 0));

            m_TimerFont = FontContentManager.TimerFont;

            base.LoadContent(content);
        }

        /// <summary>
        /// Per-frame step in this order: choose the tint, handle fade-in setup, run the in-game
        /// simulation, then handle popup completion. base.Update runs last, after the mode's own
        /// state has changed.
        /// </summary>
        internal override void Update(GameTime gameTime)
        {
            // Only asteroids spawned this frame take this tint, so asteroids already on screen
            // keep the colour they had when they spawned. The six starting asteroids are white.
            Color asteroidColor = Color.White;
            switch (SurvivalRating)
            {
                case 1:
                    asteroidColor = Color.White;
                    break;
                case 2:
                    asteroidColor = Color.FromNonPremultiplied(178, 201, 255, 255);
                    break;
                case 3:
                    asteroidColor = Color.FromNonPremultiplied(255, 253, 163, 255);
                    break;
                case 4:
                    asteroidColor = Color.FromNonPremultiplied(255, 204, 254, 255);
                    break;
                case 5:
                    asteroidColor = Color.FromNonPremultiplied(255, 178, 178, 255);
                    break;
                default:
                    asteroidColor = Color.White;
                    break;
            }

            // During the fade-in the turret is held at (170, 300). The warning popup is created
            // only while no popup exists, so it is not rebuilt every frame.
            if(GameState == GameState.FadingIn)
            {
                LeftTurret.Position = new Vector2(170, 300);

                if (Popup == null)
                {
                    Popup = new Popup(m_ContentManager, 6000, "Danger - Incoming Asteroids", 275, PopupEffect.Danger);
                }
            }

            if (this.GameState == GameState.Started)
            {
                if (IsInGame)
                {
                    m_SurvivalCounter = m_SurvivalCounter.Add(gameTime.ElapsedGameTime);
                    
                    // The timer counts down until it reaches zero or below. The frame after that
                    // spawns a power-up and resets the timer, so each spawn comes one frame after
                    // the timer runs out.
                    if (m_PowerUpCountDown > TimeSpan.Zero)
                    {
                        m_PowerUpCountDown = m_PowerUpCountDown.Subtract(gameTime.ElapsedGameTime);
                    }
                    else
                    {
                        m_PowerUpCountDown = new TimeSpan(0, ranGen.Next(1, 3), 0);

                        PowerUpType type = PowerUpType.None;
                        // Next(1, 5) returns 1 to 4 with equal chance. Case 2 gives Health only
                        // while the turret is below 100 health points and Energy otherwise, so at
                        // full health Energy comes up half the time.
                        switch (ranGen.Next(1, 5))
                        { 
                            case 1:
                                type = PowerUpType.Bomb;
                                break;
                            case 2:
                                if (LeftTurret.Health.HealthPoints < 100)
                                {
                                    type = PowerUpType.Health;
                                }
                                else
                                {
                                    type = PowerUpType.Energy;
                                }
                                break;
                            case 3:
                                type = PowerUpType.Energy;
                                break;
                            case 4:
                                type = PowerUpType.Power;
                                break;
                        }

                        m_PowerUps.Add(new PowerUp(type, true));
                    }

                    // Works the same way as the power-up timer: the countdown has to reach zero
                    // first, and the next frame adds a mine and draws a new 61–74 second interval.
                    if (m_MineCountDown > TimeSpan.Zero)
                    {
                        m_MineCountDown = m_MineCountDown.Subtract(gameTime.ElapsedGameTime);
                    }
                    else
                    {
                        m_MineCountDown = new TimeSpan(0, 1, ranGen.Next(1, 15));
                        m_Mines.Add(new Mine());
                    }

                    // Entities are updated before the purge, so anything that dies during its own
                    // update is removed in the same frame.
                    Asteroids.ForEach(a => a.Update(gameTime));
                    m_PowerUps.ForEach(p => p.Update(gameTime));
                    m_Mines.ForEach(m => m.Update(gameTime));

                    // When the game is over and no popup is showing, this starts the ending.
                    // UpdateGameEnding marks every asteroid and mine as not alive, so the purge
                    // loops just below remove them in this same frame.
                    if (IsGameOver && m_Popup == null)
                    {
                        UpdateGameEnding();
                    }

                    // After a removal, i-- makes the loop check the element that has just moved
                    // into slot i. With a list of dead A, dead B and live C, removing A at index 0
                    // makes i become -1 and then 0 again, so B is checked next instead of being
                    // skipped.
                    for (int i = 0; i < Asteroids.Count; i++)
                    {
                        if (!Asteroids[i].IsAlive)
                        {
                            Asteroids.Remove(Asteroids[i--]);
                        }
                    }

                    for (int i = 0; i < m_PowerUps.Count; i++)
                    {
                        if (!m_PowerUps[i].IsAlive)
                        {
                            m_PowerUps.Remove(m_PowerUps[i--]);
                        }
                    }

                    for (int i = 0; i < m_Mines.Count; i++)
                    {
                        if (!m_Mines[i].IsAlive)
                        {
                            m_Mines.Remove(m_Mines[i--]);
                        }
                    }

                    LeftTurret.Update(gameTime, Vector2.Zero);

                    // The order of the checks matters. A bullet that hits something is set to not
                    // alive, and the later checks only accept bullets that are still alive, so one
                    // bullet hits at most one thing per frame, asteroids first, then power-ups,
                    // then mines.
                    CheckBulletCollisions(true, gameTime.IsRunningSlowly);
                    CheckPowerupCollisions(true, gameTime.IsRunningSlowly);
                    CheckMineCollisions(true, gameTime.IsRunningSlowly);

                    // Runs after the shooting checks. An asteroid shot down this frame already has
                    // HasBegunDeath set, so it does not also damage the turret if it has reached
                    // the rail.
                    CheckAsteroidCollision();

                    // Refilling the field has three phases chosen by the clock, each with danger
                    // bands. The count of 10 is checked once before any adds, so one frame can
                    // take the field past 10; for example, 9 asteroids plus one small and one
                    // medium gives 11. When the danger is above the top band, nothing is added
                    // that frame.
                    if (m_SurvivalCounter < new TimeSpan(0, 8, 0))
                    {
                        if (Asteroids.Count() < 10)
                        {
                            // From the starting field, with a danger of 16: the large count is 1,
                            // so no large is added; there are 3 smalls, under 6, so a small is
                            // added; there are 2 mediums, under 5, so a medium is added. The
                            // danger becomes 16 + 2 + 3 = 21. Each frame repeats this, so gaps in
                            // the field refill within a few frames.
                            if (DangerLevel < 25)
                            {
                                if (LargeAsteroidCount < 1)
                                {
                                    this.Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Large, ranGen, asteroidColor));
                                }
                                else if (SmallAsteroidCount < 6)
                                {
                                    this.Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Small, ranGen, asteroidColor));
                                }

                                if (MediumAsteroidCount < 5)
                                {
                                    this.Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Medium, ranGen, asteroidColor));
                                }
                            }
                            else if (DangerLevel < 50)
                            {
                                if (SmallAsteroidCount < 5)
                                {
                                    this.Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Small, ranGen, asteroidColor));
                                }

                                if (MediumAsteroidCount < 2)
                                {
                                    this.Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Medium, ranGen, asteroidColor));
                                }
                                else if (LargeAsteroidCount < 1)
                                {
                                    this.Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Large, ranGen, asteroidColor));
                                }
                            }
                            else if (DangerLevel < 75)
                            {
                                if (SmallAsteroidCount < 4)
                                {
                                    this.Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Small, ranGen, asteroidColor));
                                }

                                if (MediumAsteroidCount < 3)
                                {
                                    this.Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Medium, ranGen, asteroidColor));
                                }
                                else if (LargeAsteroidCount < 1)
                                {
                                    this.Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Large, ranGen, asteroidColor));
                                }
                            }
                        }
                    }
                    else if (m_SurvivalCounter > new TimeSpan(0, 8, 0) && m_SurvivalCounter < new TimeSpan(0, 12, 0))
                    {
                        if (Asteroids.Count() < 10)
                        {
                            if (DangerLevel < 45)
                            {
                                if (LargeAsteroidCount < 1)
                                {
                                    this.Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Large, ranGen, asteroidColor));
                                    this.Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Large, ranGen, asteroidColor));
                                }
                                else if (SmallAsteroidCount < 6)
                                {
                                    this.Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Small, ranGen, asteroidColor));
                                    this.Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Small, ranGen, asteroidColor));
                                }

                                if (MediumAsteroidCount < 5)
                                {
                                    this.Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Medium, ranGen, asteroidColor));
                                }
                            }
                            else if (DangerLevel < 75)
                            {
                                if (SmallAsteroidCount < 5)
                                {
                                    this.Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Small, ranGen, asteroidColor));
                                    this.Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Small, ranGen, asteroidColor));
                                }

                                if (MediumAsteroidCount < 2)
                                {
                                    this.Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Medium, ranGen, asteroidColor));
                                    this.Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Medium, ranGen, asteroidColor));
                                }
                                else if (LargeAsteroidCount < 1)
                                {
                                    this.Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Large, ranGen, asteroidColor));
                                }
                            }
                            else if (DangerLevel < 100)
                            {
                                if (SmallAsteroidCount < 4)
                                {
                                    this.Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Small, ranGen, asteroidColor));
                                }

                                if (MediumAsteroidCount < 3)
                                {
                                    this.Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Medium, ranGen, asteroidColor));
                                }
                                else if (LargeAsteroidCount < 1)
                                {
                                    this.Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Large, ranGen, asteroidColor));
                                }
                            }
                        }
                    }
                    else if (m_SurvivalCounter > new TimeSpan(0, 12, 0))
                    {
                        if (Asteroids.Count() < 10)
                        {
                            if (DangerLevel < 45)
                            {
                                if (LargeAsteroidCount < 1)
                                {
                                    this.Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Large, ranGen, asteroidColor));
                                    this.Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Large, ranGen, asteroidColor));
                                }
                                else if (SmallAsteroidCount < 6)
                                {
                                    this.Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Small, ranGen, asteroidColor));
                                    this.Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Small, ranGen, asteroidColor));
                                    this.Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Small, ranGen, asteroidColor));
                                }

                                if (MediumAsteroidCount < 5)
                                {
                                    this.Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Medium, ranGen, asteroidColor));
                                    this.Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Medium, ranGen, asteroidColor));
                                }
                            }
                            else if (DangerLevel < 75)
                            {
                                if (SmallAsteroidCount < 5)
                                {
                                    this.Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Small, ranGen, asteroidColor));
                                    this.Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Small, ranGen, asteroidColor));
                                    this.Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Small, ranGen, asteroidColor));
                                }

                                if (MediumAsteroidCount < 2)
                                {
                                    this.Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Medium, ranGen, asteroidColor));
                                    this.Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Medium, ranGen, asteroidColor));
                                }
                                else if (LargeAsteroidCount < 1)
                                {
                                    this.Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Large, ranGen, asteroidColor));
                                }
                            }
                            else if (DangerLevel < 100)
                            {
                                if (SmallAsteroidCount < 4)
                                {
                                    this.Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Small, ranGen, asteroidColor));
                                    this.Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Small, ranGen, asteroidColor));
                                }

                                if (MediumAsteroidCount < 3)
                                {
                                    this.Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Medium, ranGen, asteroidColor));
                                }
                                else if (LargeAsteroidCount < 1)
                                {
                                    this.Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Large, ranGen, asteroidColor));
                                }
                            }
                        }
                    }
                }
            }

            // Runs in every game state. When the popup completes, it is cleared. If the game is
            // over, the mode then moves to PostGame, and the player's name and weapon usage are
            // recorded before the stats go to the post-game menu.
            if (m_Popup != null)
            {
                if (m_Popup.IsComplete)
                {
                    m_Popup = null;

                    if (this.IsGameOver)
                    {
                        this.GameState = GameState.PostGame;

                        this.LeftTurret.StatsManager.Name = m_LeftPlayerName;

                        // First() throws InvalidOperationException if the turret's stats have no
                        // PreferredWeapon entry, so that entry has to exist.
                        this.LeftTurret.StatsManager.Stats.Where(s => s.StatType == StatType.PreferredWeapon).First().Value = this.LeftTurret.m_WeaponToFireCountDictionary;
                        m_PostGameMenu.SetData(LeftTurret.StatsManager, StatsManager);
                    }
                }
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// An asteroid whose X is 175 or less has reached the turret's rail. It explodes there and
        /// costs the turret its Damage value, which is also used as the vibration strength. The
        /// HasBegunDeath check makes each asteroid hurt the turret only once. These asteroids do
        /// not add to AsteroidsDestroyed.
        /// </summary>
        internal void CheckAsteroidCollision()
        {
            foreach (Asteroid asteroid in Asteroids)
            {
                if (asteroid.Position.X <= 175 && !asteroid.HasBegunDeath)
                {
                    asteroid.IsDying = true;
                    GetParticleSystem(EffectType.Explosion, asteroid.Size).AddParticles(asteroid.Position);
                    asteroid.HasBegunDeath = true;

                    LeftTurret.LoseHealth(asteroid.Damage, null, true, WeaponSize.Small);
                    this.VibrationManager.SetVibration(this.LeftPlayerIndex, asteroid.Damage, new TimeSpan(0, 0, 0, 1));

                    if (GameMain.SoundFXOn)
                    {
                        asteroid.ExplosionSound.Play();
                    }
                }
            }
        }

        /// <summary>
        /// Each mine is tested against every turret bullet. A cheap bounding-rectangle test comes
        /// first, and the per-pixel test runs only if it passes. A mine killed by a shot damages
        /// every asteroid inside its ExplosionRectangle. A mine that reaches the rail damages the
        /// turret instead.
        /// </summary>
        internal void CheckMineCollisions(Boolean isLeftTurret, Boolean isRunningSlowly)
        {
            foreach (Mine m in m_Mines)
            {
                // Maps mine texture pixels into screen space: shift by -OriginBottom, rotate by
                // RotationBottom, then move to Position. This means the pixel test treats the mine
                // as rotated about OriginBottom.
                Matrix asteroidTransformMatrix = Matrix.CreateTranslation(new Vector3(-m.OriginBottom, 0f)) *
                                                    Matrix.CreateRotationZ(m.RotationBottom) *
                                                    Matrix.CreateTranslation(new Vector3(m.Position, 0f));

                foreach (Bullet bullet in LeftTurret.Bullets)
                {
                    Boolean hasHit = false;
                    Matrix bulletMatrix = Matrix.CreateTranslation(new Vector3(bullet.Position, 0f));

                    if (m.BoundingRectangle.Intersects(bullet.BoundingRectangle) && bullet.IsAlive)
                    {
                        if (Game.IntersectPixels(bulletMatrix, bullet.Width, bullet.Height, bullet.ColorData,
                                                   asteroidTransformMatrix, m.Width, m.Height, m.ColorData, isRunningSlowly))
                        {
                            hasHit = true;
                        }
                    }

                    // Every hit kills the bullet, removes its Damage from the mine and adds to the
                    // BulletsHit and DamageDealt stats, even when the mine survives.
                    if (hasHit)
                    {
                        bullet.IsAlive = false;
                        m.LoseHealth(bullet.Damage);
                        LeftTurret.StatsManager.Stats.Where(s => s.StatType == StatType.BulletsHit).First().IncrementValue(1);
                        LeftTurret.StatsManager.Stats.Where(s => s.StatType == StatType.DamageDealt).First().IncrementValue((Int32)bullet.Damage);

                        // The death effects run only on the hit that leaves the mine dying while
                        // its death has not started yet. Later hits in the same pass skip this
                        // block because HasBegunDeath is already set.
                        if (m.IsDying && !m.HasBegunDeath)
                        {
                            GetParticleSystem(EffectType.FireExplosion).AddParticles(m.Position);
                            m.HasBegunDeath = true;
                            m.IsAlive = false;
                            
                            if (GameMain.SoundFXOn)
                            {
                                m.ExplosionSound.Play();
                            }

                            this.VibrationManager.SetVibration(this.LeftPlayerIndex, 50, new TimeSpan(0, 0, 0, 1));

                            // The chain blast does 50 damage through DamageAsteroid, so asteroids
                            // it kills add to AsteroidsDestroyed just as shot asteroids do.
                            foreach (Asteroid a in Asteroids)
                            {
                                if (m.ExplosionRectangle.Intersects(a.BoundingRectangle))
                                {
                                    DamageAsteroid(a, 50, new Vector2(a.Position.X + 5f, a.Position.Y + 5f));
                                }
                            }
                        }

                        // The impact effect appears 30 pixels to the right of the bullet's
                        // position, in the bullet's explosion colour and direction.
                        GetParticleSystem(EffectType.BulletExplosion).AddParticles(
                            new Vector2(bullet.Position.X + 30, bullet.Position.Y), 
                            bullet.ExplosionColor, bullet.Direction);
                    }
                }

                // A mine that reaches the rail costs the turret a flat 50 health, whatever the
                // mine's own health. HasBegunDeath keeps this to once per mine.
                if (m.Position.X <= 175 && !m.HasBegunDeath)
                {
                    m.IsAlive = false;
                    m.IsDying = true;
                    GetParticleSystem(EffectType.FireExplosion).AddParticles(m.Position);
                    m.HasBegunDeath = true;

                    LeftTurret.LoseHealth(50, null, true, WeaponSize.Small);
                    this.VibrationManager.SetVibration(this.LeftPlayerIndex, 50, new TimeSpan(0, 0, 0, 1));

                    if (GameMain.SoundFXOn)
                    {
                        m.ExplosionSound.Play();
                    }
                }
            }
        }

        /// <summary>
        /// Power-ups are collected by shooting them. Health adds 50 to the turret, Energy and Power
        /// go to ApplyPowerUp, and Bomb adds p.Bombs to the bomb count. Any other type is only
        /// marked as collected.
        /// </summary>
        internal void CheckPowerupCollisions(Boolean isLeftTurret, Boolean isRunningSlowly)
        {
            if (isLeftTurret)
            {
                foreach (PowerUp p in m_PowerUps)
                {
                    // Builds the power-up transform about Origin and Rotation in the same way as
                    // the mine transform, so the pixel test matches the rotated sprite.
                    Matrix asteroidTransformMatrix = Matrix.CreateTranslation(new Vector3(-p.Origin, 0f)) *
                                                        Matrix.CreateRotationZ(p.Rotation) *
                                                        Matrix.CreateTranslation(new Vector3(p.Position, 0f));

                    foreach (Bullet bullet in LeftTurret.Bullets)
                    {
                        Boolean hasHit = false;
                        Matrix bulletMatrix = Matrix.CreateTranslation(new Vector3(bullet.Position, 0f));

                        // A power-up already hit this frame keeps IsAlive false but stays in the
                        // loop until the purge, so no other bullet can hit it.
                        if (p.BoundingRectangle.Intersects(bullet.BoundingRectangle) && bullet.IsAlive && p.IsAlive)
                        {
                            if (Game.IntersectPixels(bulletMatrix,
                                              bullet.Width, bullet.Height,
                                              bullet.ColorData,
                                              asteroidTransformMatrix,
                                              p.Width, p.Height,
                                              p.ColorData, isRunningSlowly))
                            {
                                hasHit = true;
                            }
                        }

                        if (hasHit)
                        {
                            // The power-up is set to not alive here, so the purge in Update
                            // removes it next frame.
                            p.IsAlive = false;
                            bullet.IsAlive = false;
                            LeftTurret.StatsManager.Stats.Where(s => s.StatType == StatType.BulletsHit).First().IncrementValue(1);

                            GetParticleSystem(EffectType.PowerUpExplosion).AddParticles(bullet.Position, p.Color);

                            if (p.Type == PowerUpType.Health)
                            {
                                LeftTurret.Health.AddHealth(50);
                            }
                            else if (p.Type == PowerUpType.Energy)
                            {
                                LeftTurret.ApplyPowerUp(PowerUpType.Energy);
                            }
                            else if (p.Type == PowerUpType.Power)
                            {
                                LeftTurret.ApplyPowerUp(PowerUpType.Power);
                            }
                            else if (p.Type == PowerUpType.Bomb)
                            {
                                m_BombCount += p.Bombs;
                            }

                            if (GameMain.SoundFXOn)
                            {
                                p.Sound.Play();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only asteroids that are not yet dying are tested, so bullets fly through asteroids that
        /// are exploding. Where is evaluated lazily, so an asteroid that starts dying from an
        /// earlier hit in this pass is left out of the rest of the pass.
        /// </summary>
        internal void CheckBulletCollisions(Boolean isLeftTurret, Boolean isRunningSlowly)
        {
            if (isLeftTurret)
            {
                foreach (Asteroid asteroid in Asteroids.Where(a => !a.IsDying))
                {
                    Matrix asteroidTransformMatrix = Matrix.CreateTranslation(new Vector3(-asteroid.Origin, 0f)) *
                                                        Matrix.CreateRotationZ(asteroid.Rotation) *
                                                        Matrix.CreateTranslation(new Vector3(asteroid.Position, 0f));

                    // If an asteroid dies partway through this inner loop, the remaining bullets
                    // are still tested against it. DamageAsteroid's HasBegunDeath check keeps its
                    // explosion and kill count to one.
                    foreach (Bullet bullet in LeftTurret.Bullets)
                    {
                        Boolean hasHit = false;
                        Matrix bulletMatrix = Matrix.CreateTranslation(new Vector3(bullet.Position, 0f));

                        if (asteroid.BoundingRectangle.Intersects(bullet.BoundingRectangle) && bullet.IsAlive)
                        {
                            if (Game.IntersectPixels(bulletMatrix,
                                              bullet.Width, bullet.Height,
                                              bullet.ColorData,
                                              asteroidTransformMatrix,
                                              asteroid.Width, asteroid.Height,
                                              asteroid.ColorData, isRunningSlowly))
                            {
                                hasHit = true;
                            }
                        }

                        if (hasHit)
                        {
                            bullet.IsAlive = false;
                            LeftTurret.StatsManager.Stats.Where(s => s.StatType == StatType.BulletsHit).First().IncrementValue(1);
                            LeftTurret.StatsManager.Stats.Where(s => s.StatType == StatType.DamageDealt).First().IncrementValue((Int32)bullet.Damage);

                            // The damage effect is placed 5 pixels to the right of the bullet's
                            // position.
                            DamageAsteroid(asteroid, bullet.Damage, new Vector2(bullet.Position.X + 5f, bullet.Position.Y));

                            GetParticleSystem(EffectType.BulletExplosion).AddParticles(bullet.Position, bullet.ExplosionColor, bullet.Direction);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shared by bullet hits and mine blasts. LoseHealth is applied first, and the asteroid's
        /// IsDying afterwards picks the effect. A hit that does not kill shows damage particles at
        /// the hit point. The hit that kills shows the explosion once, adds to AsteroidsDestroyed,
        /// plays the sound and sets a vibration: strength 50 for one second for a large asteroid,
        /// 0.2 for 250 milliseconds for others.
        /// </summary>
        private void DamageAsteroid(Asteroid asteroid, Single damageAmount, Vector2 damagePosition)
        {
            asteroid.LoseHealth(damageAmount);

            if (!asteroid.IsDying)
            {
                GetParticleSystem(EffectType.Damage, asteroid.Size).AddParticles(damagePosition);
            }
            else if (asteroid.IsDying && !asteroid.HasBegunDeath)
            {
                GetParticleSystem(EffectType.Explosion, asteroid.Size).AddParticles(asteroid.Position);
                asteroid.HasBegunDeath = true;
                this.StatsManager.Stats.Where(s => s.StatType == StatType.AsteroidsDestroyed).First().IncrementValue(1);

                if (GameMain.SoundFXOn)
                {
                    asteroid.ExplosionSound.Play();
                }

                if (asteroid.Size == AsteroidSize.Large)
                {
                    this.VibrationManager.SetVibration(this.LeftPlayerIndex, 50, new TimeSpan(0, 0, 0, 1));
                }
                else
                {
                    this.VibrationManager.SetVibration(this.LeftPlayerIndex, 0.2f, new TimeSpan(0, 0, 0, 0, 250));
                }
            }
        }

        /// <summary>
        /// Ends the match. It blows up the turret once, using its HasBegunDying flag, marks every
        /// asteroid and mine as not alive so the purge removes them, stores the survival time, and
        /// shows a result popup chosen by SurvivalRating. SurvivalRating is always 1 to 5, so a
        /// popup is always created, and the m_Popup null check then keeps this method from running
        /// again.
        /// </summary>
        internal override void UpdateGameEnding()
        {
            if (IsGameOver && m_Popup == null)
            {
                String winningPlayer = String.Empty;

                if (!this.LeftTurret.HasBegunDying)
                {
                    this.LeftTurret.HasBegunDying = true;
                    GetParticleSystem(EffectType.TurretExplosion).AddParticles(LeftTurret.Position, LeftTurret.ExplosionColor);

                    if (GameMain.SoundFXOn)
                    {
                        LeftTurret.ExplosionSound.Play();
                    }

                    this.VibrationManager.SetVibration(this.LeftPlayerIndex, 50, new TimeSpan(0, 0, 0, 1));
                }

                // Asteroids that were already exploding skip the explosion effect but are still
                // set to not alive. None of these add to AsteroidsDestroyed.
                foreach (Asteroid a in Asteroids)
                {
                    if (!a.HasBegunDeath)
                    {
                        a.IsDying = true;
                        GetParticleSystem(EffectType.Explosion, a.Size).AddParticles(a.Position);
                        a.HasBegunDeath = true;
                    }

                    a.IsAlive = false;
                }

                foreach (Mine m in m_Mines)
                {
                    if (!m.HasBegunDeath)
                    {
                        m.IsDying = true;
                        GetParticleSystem(EffectType.FireExplosion).AddParticles(m.Position);
                        m.HasBegunDeath = true;
                    }

                    m.IsAlive = false;
                }

                // Stores the raw TimeSpan as TotalTime. The clock has stopped by now, because the
                // game over ends this mode.
                this.StatsManager.Stats.Where(s => s.StatType == StatType.TotalTime).First().Value = m_SurvivalCounter;

                if (SurvivalRating == 1)
                {
                    m_Popup = new Popup(m_ContentMgr, 4000, String.Format("The Colony was Destroyed!", winningPlayer), 325);
                }
                else if (SurvivalRating == 2)
                {
                    m_Popup = new Popup(m_ContentMgr, 4000, String.Format("Colony Saved, Heavy Casualties!", winningPlayer), 325);
                }
                else if (SurvivalRating == 3)
                {
                    m_Popup = new Popup(m_ContentMgr, 4000, String.Format("Colony Saved, Minimal Casualties!", winningPlayer), 325);
                }
                else if (SurvivalRating == 4)
                {
                    m_Popup = new Popup(m_ContentMgr, 4000, String.Format("Colony Saved, Zero Casualties!", winningPlayer), 325);
                }
                else if (SurvivalRating == 5)
                {
                    m_Popup = new Popup(m_ContentMgr, 4000, String.Format("Super Saiyan!", winningPlayer), 325);
                }
            }
        }

        /// <summary>
        /// PreGame and FadingOut draw the single-player pre-game screen. FadingIn and Started draw
        /// the rail, its glow at alpha alphaSeed and the turret, while asteroids, mines and
        /// power-ups are drawn only once Started. The HUD shows the survival time in the rating's
        /// colour and the bomb count.
        /// </summary>
        internal override void Draw(GameTime gameTime, SpriteBatch spriteBatch, Int32 alphaSeed)
        {
            // SurvivalRating is always 1 to 5, so the switch below always replaces this green.
            Color color = Color.Green;

            if (GameState == GameState.PreGame || 
                GameState == GameState.FadingOut)
            {
                this.DrawSinglePlayerPreGame(gameTime, spriteBatch, alphaSeed);
            }
            else if (GameState == GameState.FadingIn ||
                GameState == GameState.Started)
            {
                spriteBatch.Draw(m_LeftRailSprite.Texture, m_LeftRailSprite.Position, Color.White);
                spriteBatch.Draw(m_LeftRailSprite.GlowTexture, m_LeftRailSprite.Position, Color.FromNonPremultiplied(255, 255, 255, alphaSeed));

                // !IsInGame is passed as the last argument, so it changes whenever IsInGame
                // changes.
                LeftTurret.Draw(gameTime, spriteBatch, alphaSeed, !IsInGame);

                if (GameState == GameState.Started)
                {
                    m_PowerUps.ForEach(p => p.Draw(spriteBatch, gameTime));
                    Asteroids.ForEach(a => a.Draw(gameTime, spriteBatch));
                    m_Mines.ForEach(m => m.Draw(spriteBatch, gameTime));
                }

                switch (SurvivalRating)
                {
                    case 1:
                        color = Color.Green;
                        break;
                    case 2:
                        color = Color.Yellow;
                        break;
                    case 3:
                        color = Color.Orange;
                        break;
                    case 4:
                        color = Color.Red;
                        break;
                    case 5:
                        color = Color.Silver;
                        break;
                }

                spriteBatch.DrawString(m_TimerFont, "Survival Time:", m_TimerPosition, Color.Purple);
                spriteBatch.DrawString(m_TimerFont, m_SurvivalCounter.Format(new String[] { "hh", "mm", "ss", "ml" }), new Vector2(m_TimerPosition.X + 290f, m_TimerPosition.Y), color);

                spriteBatch.DrawString(m_TimerFont, String.Format("Bombs: {0}", m_BombCount), m_BombCountPosition, Color.Purple);
            }

            base.Draw(gameTime, spriteBatch, alphaSeed);
        }

        /// <summary>
        /// Releasing the left bumper uses a bomb if one is left and the game is in play. The bomb
        /// destroys every asteroid and mine, shows a 300-length flash popup, vibrates the
        /// controller and plays the mine explosion sound. Every action, bomb or not, is then passed
        /// to the base handler as well.
        /// </summary>
        internal override void HandleAction(PlayerIndex playerIndex, GameAction action)
        {
            switch (action)
            {
                case GameAction.ReleasedLeftBumper:
                    if (IsInGame && m_BombCount > 0)
                    {
                        m_BombCount--;

                        foreach (Asteroid a in Asteroids)
                        {
                            if (!a.HasBegunDeath)
                            {
                                a.IsDying = true;
                                GetParticleSystem(EffectType.Explosion, a.Size).AddParticles(a.Position);
                                a.HasBegunDeath = true;
                                // AsteroidsDestroyed counts only the asteroids the bomb kills, not
                                // ones that were already exploding.
                                this.StatsManager.Stats.Where(s => s.StatType == StatType.AsteroidsDestroyed).First().IncrementValue(1);
                            }

                            a.IsAlive = false;
                        }

                        // Mines destroyed by a bomb get the fire explosion effect but add nothing
                        // to any stat.
                        foreach (Mine m in m_Mines)
                        {
                            if (!m.HasBegunDeath)
                            {
                                m.IsDying = true;
                                GetParticleSystem(EffectType.FireExplosion).AddParticles(m.Position);
                                m.HasBegunDeath = true;
                            }

                            m.IsAlive = false;
                        }

                        // Replaces whatever popup is showing with the flash.
                        this.Popup = new Popup(m_ContentManager, 300, String.Empty, 0, PopupEffect.Flash);

                        this.VibrationManager.SetVibration(this.LeftPlayerIndex, 50, new TimeSpan(0, 0, 0, 1));

                        if (GameMain.SoundFXOn)
                        {
                            SoundContentManager.MineExplosionSound.Play();
                        }
                    }
                    break;
            }

            base.HandleAction(playerIndex, action);
        }

        /// <summary>
        /// Picks a particle system by effect type. Damage ignores the size. For Explosion, Small
        /// and Medium share the small explosion system and Large uses the large one. Any other type
        /// returns null, and callers use the result at once, so only Damage and Explosion may be
        /// passed here.
        /// </summary>
        private ParticleSystem GetParticleSystem(EffectType type, AsteroidSize asteroidSize)
        {
            ParticleSystem ps = null;
            switch (type)
            {
                case EffectType.Damage:
                    // First() throws if no matching system is registered in ParticleSystems, so
                    // each system needed here has to be there before play.
                    ps = ParticleSystems.Where(p => p is AsteroidDamageParticleSystem).First();
                    break;
                case EffectType.Explosion:
                    if (asteroidSize == AsteroidSize.Small || asteroidSize == AsteroidSize.Medium)
                    {
                        ps = ParticleSystems.Where(p => p is AsteroidExplosionParticleSystem && (p as AsteroidExplosionParticleSystem).Size == AsteroidSize.Small).First();
                    }
                    else
                    {
                        ps = ParticleSystems.Where(p => p is AsteroidExplosionParticleSystem && (p as AsteroidExplosionParticleSystem).Size == AsteroidSize.Large).First();
                    }
                    break;
            }

            return ps;
        }

        /// <summary>
        /// Overload for effects that do not depend on size: BulletExplosion, TurretExplosion,
        /// PowerUpExplosion and FireExplosion. Any other type returns null, which callers would
        /// dereference, so only these four may be passed.
        /// </summary>
        private ParticleSystem GetParticleSystem(EffectType type)
        {
            ParticleSystem ps = null;
            switch (type)
            {
                case EffectType.BulletExplosion:
                    ps = ParticleSystems.Where(p => p is EnergyExplosionParticleSystem).First();
                    break;
                case EffectType.TurretExplosion:
                    ps = ParticleSystems.Where(p => p is EnergyExplosionLargeParticleSystem).First();
                    break;
                case EffectType.PowerUpExplosion:
                    ps = ParticleSystems.Where(p => p is PowerUpParticleSystem).First();
                    break;
                case EffectType.FireExplosion:
                    ps = ParticleSystems.Where(p => p is ExplosionParticleSystem).First();
                    break;
            }

            return ps;
        }

        #endregion Private Methods
    }
}
