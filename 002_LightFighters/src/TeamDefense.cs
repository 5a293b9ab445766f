/*
 * Runs a two-player cooperative mode in which both turrets defend a rail on the left edge of the
 * screen against asteroids and mines drifting toward it, while shots at floating power-ups grant
 * health, energy, power or extra bombs. On each Update while the round is running, it advances a
 * survival clock and two random spawn countdowns, updates every entity, purges dead ones, resolves
 * bullet hits and rail impacts, then tops up the asteroid field by elapsed time and a weighted
 * danger score. Survival time also picks the asteroid tint, the timer colour and the final rating
 * message. When the round ends, UpdateGameEnding destroys everything and raises a popup, and when
 * that popup completes Update moves to the post-game menu with the turrets' stats. A bomb, fired
 * by releasing the left bumper, spends from one count that both players share and clears the whole
 * field at once.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace Light_Fighters
{
    class TeamDefense : Game
    {
        /// <summary>
        /// Asteroids in play, reached through the Asteroids property. An entry stays here after it
        /// starts dying, until a removal pass in Update finds its IsAlive false.
        /// </summary>
        List<Asteroid> m_Asteroids;
        /// <summary>
        /// Rail at the screen origin; Draw renders its base texture and its glow texture as two
        /// separate draws.
        /// </summary>
        Sprite m_LeftRailSprite;
        ContentManager m_ContentManager;
        /// <summary>
        /// Play time, added to only on Update calls where the state is Started and IsInGame holds,
        /// so pre-game, fade-in and post-game time never count. It selects the spawn phase and
        /// SurvivalRating, and it is stored as TotalTime when the round ends.
        /// </summary>
        TimeSpan m_SurvivalCounter;
        SpriteFont m_TimerFont;
        /// <summary>
        /// Floating power-ups. Each one can be taken by at most one bullet, then drops out at the
        /// next removal pass once its IsAlive is false.
        /// </summary>
        List<PowerUp> m_PowerUps;
        /// <summary>
        /// Screen position of the Survival Time label; the clock value is drawn 290 pixels to its
        /// right, at (690, 625).
        /// </summary>
        Vector2 m_TimerPosition = new Vector2(400, 625);
        Vector2 m_BombCountPosition = new Vector2(945, 625);
        /// <summary>
        /// One bomb pool for both players: a bumper release by either player spends from it, and a
        /// Bomb power-up shot by either turret adds to it. It starts at 3.
        /// </summary>
        Int32 m_BombCount;
        /// <summary>
        /// Time left until the next power-up appears. It only counts down while the round is
        /// running.
        /// </summary>
        TimeSpan m_PowerUpCountDown;
        /// <summary>
        /// Seeded once from the tick count and shared by the countdown rolls, the power-up type
        /// roll and every asteroid spawned during play.
        /// </summary>
        System.Random ranGen;
        /// <summary>
        /// Time left until the next mine. Each reset picks one minute plus 1 to 14 seconds.
        /// </summary>
        TimeSpan m_MineCountDown;
        /// <summary>
        /// Mines in play. The round opens with one, and another is added each time the mine
        /// countdown runs out, with no cap on how many there are.
        /// </summary>
        List<Mine> m_Mines;
        

        /// <summary>
        /// Sets up a multiplayer skirmish with both player indices. Content is loaded here, before
        /// any frame runs, so the rail sprite and timer font exist for the first Update or Draw.
        /// The round opens with one mine and eight asteroids (two medium, five small, one large),
        /// so the field is already populated when play starts.
        /// </summary>
        internal TeamDefense(ContentManager content, PlayerIndex leftPlayerIndex, PlayerIndex rightPlayerIndex)
            : base(leftPlayerIndex, rightPlayerIndex, StatsCategory.MeteorDefense)
        {
            IsMultiplayer = true;
            GameType = GameType.Skirmish;
            m_ContentManager = content;
            m_Asteroids = new List<Asteroid>();
            // Seeding from the tick count makes the spawn timing and power-up rolls differ from
            // one run to the next.
            ranGen = new System.Random(System.Environment.TickCount);
            m_PowerUps = new List<PowerUp>();
            m_BombCount = 3;
            // Random.Next excludes its upper bound, so the first power-up arrives after 2 or 3
            // whole minutes.
            m_PowerUpCountDown = new TimeSpan(0, ranGen.Next(2, 4), 0);
            // One minute plus 1 to 14 seconds; a roll of 9 gives 1:09.
            m_MineCountDown = new TimeSpan(0, 1, ranGen.Next(1, 15));
            m_Mines = new List<Mine>();
            m_Mines.Add(new Mine());

            LoadContent(content);


            //Add initial Asteroids
            Asteroids.Add(new Asteroid(content, AsteroidSize.Medium, new System.Random(System.Environment.TickCount + 99), Color.White));
            // Each starting asteroid gets its own Random, seeded with a different offset on the
            // tick count. Random instances built in the same tick with the same seed would draw
            // identical sequences, and the offsets keep their rolls apart.
            Asteroids.Add(new Asteroid(content, AsteroidSize.Small, new System.Random(System.Environment.TickCount + 48), Color.White));
            Asteroids.Add(new Asteroid(content, AsteroidSize.Small, new System.Random(System.Environment.TickCount + 58), Color.White));
            Asteroids.Add(new Asteroid(content, AsteroidSize.Small, new System.Random(System.Environment.TickCount + 25), Color.White));
            Asteroids.Add(new Asteroid(content, AsteroidSize.Small, new System.Random(System.Environment.TickCount + 5), Color.White));
            Asteroids.Add(new Asteroid(content, AsteroidSize.Small, new System.Random(System.Environment.TickCount + 69), Color.White));
            Asteroids.Add(new Asteroid(content, AsteroidSize.Medium, new System.Random(System.Environment.TickCount + 77), Color.White));
            Asteroids.Add(new Asteroid(content, AsteroidSize.Large, new System.Random(System.Environment.TickCount + 15), Color.White));
        }

        /// <summary>
        /// Takes the rail sprite, with its glow texture, at the screen origin and the timer font
        /// from shared content holders, then lets the base load its own content. The content
        /// argument is only passed through.
        /// </summary>
        internal override void LoadContent(ContentManager content)
        {
            m_LeftRailSprite = new Sprite(StructureContentManager.LeftRailTexture, StructureContentManager.LeftRailTextureGlow, new Vector2(0, 0));
            m_TimerFont = FontContentManager.TimerFont;
            base.LoadContent(content);
        }

        /// <summary>
        /// Advances one frame in a fixed order: tint choice, fade-in setup, clocks and countdowns,
        /// entity updates, the game-over check, removal of dead entities, turret updates, collision
        /// checks and finally spawning. Removal runs before the collision checks, so anything those
        /// checks mark dead stays in its list, and still counts for the spawn rules, until a later
        /// frame's removal pass.
        /// </summary>
        internal override void Update(GameTime gameTime)
        {
            
            // Tint for asteroids spawned during play this frame, picked from the survival rating;
            // only the asteroids created below receive it.
            Color choice = Color.White;
            switch (SurvivalRating)
            {
                case 1:
                    choice = Color.White;
                    break;

                case 2:
                    choice = new Color(178, 201, 255, 255); //Blueish
                    break;

                case 3:
                    choice = new Color(255, 253, 163, 255); //Yellowish
                    break;

                case 4:
                    choice = new Color(255, 204, 254, 255); //purpleish
                    break;

                case 5:
                    choice = new Color(255, 178, 178, 255); //redish
                    break;

                // SurvivalRating returns 1 to 5 for every survival time, so this branch is not
                // reached.
                default:
                    choice = Color.White;
                    break;
            }


            // During fade-in both turrets sit on the rail at x 170, one above the other at y 250
            // and 450, and the right player's turret is turned to face right. This runs on every
            // fade-in frame, so the positions hold until play starts.
            if (GameState == GameState.FadingIn)
            {
                LeftTurret.Position = new Vector2(170, 250);
                RightTurret.Position = new Vector2(170, 450);
                RightTurret.FaceDirection = FaceDirection.Right;

                // The null check creates the five-second danger warning only once, even though
                // this block runs on every fade-in frame.
                if (Popup == null)
                {
                    Popup = new Popup(m_ContentManager, 5000, "Danger - Incoming Asteroids", 275, PopupEffect.Danger);
                }
            }

            // All play logic below needs Started together with IsInGame; in any other case only
            // the popup handling and the base update run, and the clock stays frozen.
            if (GameState == GameState.Started)
            {
                if (IsInGame)
                {
                    // ElapsedGameTime is added only here, so the clock stops whenever the state
                    // leaves Started or IsInGame turns false.
                    m_SurvivalCounter = m_SurvivalCounter.Add(gameTime.ElapsedGameTime);
                    
                    // A countdown at zero or below spawns on this frame and restarts. Any
                    // overshoot past zero is dropped, not carried into the next interval.
                    if (m_PowerUpCountDown > TimeSpan.Zero)
                    {
                        m_PowerUpCountDown = m_PowerUpCountDown.Subtract(gameTime.ElapsedGameTime);
                    }
                    else
                    {
                        // Later power-ups come every 3 to 6 minutes, because the upper bound 7 is
                        // excluded.
                        m_PowerUpCountDown = new TimeSpan(0, ranGen.Next(3, 7), 0);
                        PowerUpType type = PowerUpType.None;
                        // Rolls 1 to 4 with equal chance: bomb, health or energy, energy, power.
                        // Energy comes from roll 3 and also from roll 2 whenever health is not
                        // needed, so it is the most likely type while the left turret is at 100
                        // health points or more.
                        switch (ranGen.Next(1, 5))
                        {
                            case 1:
                                type = PowerUpType.Bomb; break;
                            case 2:
                                // Only the left turret's health decides this. At 100 points or
                                // more the health roll becomes energy, whichever turret later
                                // shoots it.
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

                    // The mine countdown follows the same rule: the spawn happens on the first
                    // frame at or below zero, and the overshoot is dropped.
                    if (m_MineCountDown > TimeSpan.Zero)
                    {
                        m_MineCountDown = m_MineCountDown.Subtract(gameTime.ElapsedGameTime);
                    }
                    else
                    {
                        // Each new mine waits another 1:01 to 1:14.
                        m_MineCountDown = new TimeSpan(0, 1, ranGen.Next(1, 15));
                        m_Mines.Add(new Mine());
                    }

                    //Update game entities
                    Asteroids.ForEach(a => a.Update(gameTime));
                    // Entities move before any hit test below, so collisions are checked against
                    // this frame's positions.
                    m_PowerUps.ForEach(p => p.Update(gameTime));
                    m_Mines.ForEach(m => m.Update(gameTime));

                    //Check for game over first to prevent things from being added that would cause index out of range exceptions
                    if (IsGameOver && m_Popup == null)
                    {
                        // UpdateGameEnding marks every asteroid and mine dead, so the removal
                        // loops just below clear them in this same frame. The m_Popup test keeps
                        // this from running while a popup is still set.
                        UpdateGameEnding();
                    }
                    
                    //Remove dead entities
                    for (int i = 0; i < Asteroids.Count; i++)
                    {
                        if (!Asteroids[i].IsAlive)
                        {
                            // Stepping i back after a removal keeps the element that slid into
                            // slot i from being skipped. With [dead A, B], A is removed at i 0, i
                            // becomes -1, the loop's increment returns it to 0, and B is checked
                            // next.
                            Asteroids.Remove(Asteroids[i--]);
                        }
                    }

                    // Power-ups and mines use the same rewind-on-remove pattern as asteroids.
                    for (int i = 0; i < m_PowerUps.Count; i++)
                    {
                        if (!m_PowerUps[i].IsAlive)
                            m_PowerUps.Remove(m_PowerUps[i--]);
                    }

                    for (int i = 0; i < m_Mines.Count; i++)
                    {
                        if (!m_Mines[i].IsAlive)
                        {
                            m_Mines.Remove(m_Mines[i--]);
                        }
                    }

                    // Turrets update after the purge and before the hit tests, so the tests use
                    // the turrets' current bullet lists.
                    LeftTurret.Update(gameTime, Vector2.Zero);
                    RightTurret.Update(gameTime, Vector2.Zero);
                    // Left bullets are tested first. Asteroids that the left pass leaves dying are
                    // filtered out of the right pass, so the right turret never damages them in
                    // this frame.
                    CheckBulletCollisions(true, gameTime.IsRunningSlowly);
                    CheckBulletCollisions(false, gameTime.IsRunningSlowly);
                    CheckPowerupCollisions(gameTime.IsRunningSlowly);
                    // Mines are checked after both bullet-versus-asteroid passes, so a mine blast
                    // can still damage asteroids that those passes left alive.
                    CheckMineCollisions(gameTime.IsRunningSlowly);
                    // Rail impacts are tested last. An asteroid whose death began from a shot or
                    // blast earlier in this frame already has HasBegunDeath set and deals no rail
                    // damage.
                    CheckAsteroidCollision();



                    // Spawning has three phases by survival time: under 8 minutes, 8 to 12, and
                    // over 12. Each phase spawns only while fewer than 10 asteroids are present,
                    // and within a phase the DangerLevel band decides which sizes are added. The
                    // cap is checked once per frame, so one frame can push the count past 10. At
                    // the start, the eight initial asteroids give danger 20; a large is present,
                    // small 5 < 6 adds a small, and medium 2 < 5 adds a medium, leaving 10
                    // asteroids at danger 25, so the next frame adds none.
                    if (m_SurvivalCounter < new TimeSpan(0, 8, 0))
                    {
                        if (Asteroids.Count() < 10)
                        {
                            // At danger 75 or more no band matches in this phase, and nothing
                            // spawns until the danger falls.
                            if (DangerLevel < 25)//25
                            {
                                // Large and small are alternatives here: a small is added only
                                // when a large is already present. The medium check below runs in
                                // either case.
                                if (LargeAsteroidCount < 1)
                                {
                                    Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Large, ranGen, choice));
                                }
                                else if (SmallAsteroidCount < 6)
                                {
                                    Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Small, ranGen, choice));
                                }

                                if (MediumAsteroidCount < 5)
                                {
                                    Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Medium, ranGen, choice));
                                }
                            }
                            else if (DangerLevel < 50)//50
                            {
                                // In the 25 to 49 band, smalls are topped up to 5. Then either a
                                // medium is added while fewer than 2 exist or, only when there are
                                // already at least 2, a single large.
                                if (SmallAsteroidCount < 5)
                                {
                                    Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Small, ranGen, choice));
                                }

                                if (MediumAsteroidCount < 2)
                                {
                                    Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Medium, ranGen, choice));
                                }
                                else if (LargeAsteroidCount < 1)
                                {
                                    Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Large, ranGen, choice));
                                }
                            }
                            else if (DangerLevel < 75)//75
                            {
                                // The 50 to 74 band lowers the small cap to 4 and allows up to 3
                                // mediums before it adds a large.
                                if (SmallAsteroidCount < 4)
                                {
                                    Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Small, ranGen, choice));
                                }

                                if (MediumAsteroidCount < 3)
                                {
                                    Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Medium, ranGen, choice));
                                }
                                else if (LargeAsteroidCount < 1)
                                {
                                    Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Large, ranGen, choice));
                                }
                            }
                        }
                    }
                    else if ((m_SurvivalCounter > new TimeSpan(0, 8, 0)) && (m_SurvivalCounter < new TimeSpan(0, 12, 0)))
                    {
                        // The middle phase, between 8 and 12 minutes, raises the first band to
                        // under 45 and adds a 75 to 99 band. Several branches add two asteroids at
                        // once, so the field refills faster.
                        if (Asteroids.Count() < 10)
                        {
                            if (DangerLevel < 45)
                            {
                                if (LargeAsteroidCount < 1)
                                {
                                    // Two larges arrive together when none is present. After a
                                    // bomb empties the field, this and the medium below add danger
                                    // 11 in a single frame.
                                    Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Large, ranGen, choice));
                                    Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Large, ranGen, choice));
                                }
                                else if (SmallAsteroidCount < 6)
                                {
                                    Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Small, ranGen, choice));
                                    Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Small, ranGen, choice));
                                }

                                // The medium top-up is independent of the large or small choice
                                // above, so a low-danger frame in this phase can add up to three
                                // asteroids.
                                if (MediumAsteroidCount < 5)
                                {
                                    Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Medium, ranGen, choice));
                                }
                            }
                            else if (DangerLevel < 75)
                            {
                                if (SmallAsteroidCount < 5)
                                {
                                    Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Small, ranGen, choice));
                                    Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Small, ranGen, choice));
                                }

                                if (MediumAsteroidCount < 2)
                                {
                                    Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Medium, ranGen, choice));
                                    Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Medium, ranGen, choice));
                                }
                                else if (LargeAsteroidCount < 1)
                                {
                                    Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Large, ranGen, choice));
                                }
                            }
                            else if (DangerLevel < 100)
                            {
                                // The 75 to 99 band adds single asteroids again: one small while
                                // fewer than 4, then a medium or a large.
                                if (SmallAsteroidCount < 4)
                                {
                                    Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Small, ranGen, choice));
                                }

                                if (MediumAsteroidCount < 3)
                                {
                                    Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Medium, ranGen, choice));
                                }
                                else if (LargeAsteroidCount < 1)
                                {
                                    Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Large, ranGen, choice));
                                }
                            }
                        }
                    }
                    else if (m_SurvivalCounter > new TimeSpan(0, 12, 0))
                    {
                        // After 12 minutes the bands match the middle phase, but the low-danger
                        // branches add three smalls or two mediums at a time.
                        if (Asteroids.Count() < 10)
                        {
                            if (DangerLevel < 45)
                            {
                                if (LargeAsteroidCount < 1)
                                {
                                    Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Large, ranGen, choice));
                                    Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Large, ranGen, choice));
                                }
                                else if (SmallAsteroidCount < 6)
                                {
                                    Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Small, ranGen, choice));
                                    Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Small, ranGen, choice));
                                    Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Small, ranGen, choice));
                                }

                                // With three smalls above and two mediums here, a low-danger frame
                                // in this phase can add five asteroids.
                                if (MediumAsteroidCount < 5)
                                {
                                    Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Medium, ranGen, choice));
                                    Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Medium, ranGen, choice));
                                }
                            }
                            else if (DangerLevel < 75)
                            {
                                if (SmallAsteroidCount < 5)
                                {
                                    Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Small, ranGen, choice));
                                    Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Small, ranGen, choice));
                                    Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Small, ranGen, choice));
                                }

                                if (MediumAsteroidCount < 2)
                                {
                                    Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Medium, ranGen, choice));
                                    Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Medium, ranGen, choice));
                                }
                                else if (LargeAsteroidCount < 1)
                                {
                                    Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Large, ranGen, choice));
                                }
                            }
                            else if (DangerLevel < 100)
                            {
                                // Even in the highest band, smalls come in pairs in this phase,
                                // unlike the single small of the middle phase.
                                if (SmallAsteroidCount < 4)
                                {
                                    Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Small, ranGen, choice));
                                    Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Small, ranGen, choice));
                                }

                                if (MediumAsteroidCount < 3)
                                {
                                    Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Medium, ranGen, choice));
                                }
                                else if (LargeAsteroidCount < 1)
                                {
                                    Asteroids.Add(new Asteroid(m_ContentManager, AsteroidSize.Large, ranGen, choice));
                                }
                            }
                        }
                    }
                }
            }

            // Popup completion drives the end of the round. When the ending popup from
            // UpdateGameEnding finishes and the game is over, the state moves to PostGame, both
            // turrets' names and preferred-weapon tallies go into their stats, and the post-game
            // menu receives both turret stat managers and this mode's own.
            if (m_Popup != null)
            {
                // Other popups, such as the opening warning, are simply dropped here once they
                // complete.
                if (m_Popup.IsComplete)
                {
                    m_Popup = null;

                    if (IsGameOver)
                    {
                        GameState = GameState.PostGame;
                        LeftTurret.StatsManager.Name = m_LeftPlayerName;
                        RightTurret.StatsManager.Name = m_RightPlayerName;
                        // First throws InvalidOperationException if the stat list has no
                        // PreferredWeapon entry. UpdateGameEnding stores the same tallies, and
                        // this later copy holds the values at the moment the menu opens.
                        LeftTurret.StatsManager.Stats.Where(s => s.StatType == StatType.PreferredWeapon).First().Value = LeftTurret.m_WeaponToFireCountDictionary;
                        RightTurret.StatsManager.Stats.Where(s => s.StatType == StatType.PreferredWeapon).First().Value = RightTurret.m_WeaponToFireCountDictionary;
                        m_PostGameMenu.SetData(LeftTurret.StatsManager, RightTurret.StatsManager, this.StatsManager);
                    }
                }
            }
            // The base update runs after this mode's logic in every state, including pre-game and
            // post-game.
            base.Update(gameTime);
        }

        /// <summary>
        /// Treats any asteroid at x 175 or less, the rail line just right of the turrets at x 170,
        /// as an impact. It starts the asteroid's death, deals the asteroid's Damage to both
        /// turrets and rumbles both controllers for one second at that strength. HasBegunDeath
        /// limits this to one impact per asteroid, even though the asteroid stays past the line on
        /// later frames until it is removed. Impacts add nothing to AsteroidsDestroyed.
        /// </summary>
        internal void CheckAsteroidCollision()
        {
            foreach (Asteroid a in Asteroids)
            {
                if (a.Position.X <= 175 && !a.HasBegunDeath)
                {
                    a.IsDying = true;
                    GetParticleSystem(EffectType.Explosion, a.Size).AddParticles(a.Position);
                    a.HasBegunDeath = true;
                    // Both turrets take the full Damage, so one impact costs the team twice that
                    // amount in health.
                    LeftTurret.LoseHealth(a.Damage, null, true, WeaponSize.Small);
                    RightTurret.LoseHealth(a.Damage, null, true, WeaponSize.Small);
                    VibrationManager.SetVibration(LeftPlayerIndex, a.Damage, new TimeSpan(0, 0, 0, 1));
                    VibrationManager.SetVibration(RightPlayerIndex, a.Damage, new TimeSpan(0, 0, 0, 1));
                    if (GameMain.SoundFXOn)
                    {
                        a.ExplosionSound.Play();
                    }
                }
            }
        }

        /// <summary>
        /// Tests every bullet of each turret against every power-up in two stages, a
        /// bounding-rectangle overlap first and then IntersectPixels on the colour data, and
        /// applies the power-up to the turret whose bullet hit it. The left turret's bullets are
        /// tested first, so if both turrets hit the same power-up in one frame, the left side takes
        /// it. The work grows with power-ups times bullets.
        /// </summary>
        internal void CheckPowerupCollisions(bool isRunningSlowly)
        {
            foreach (PowerUp p in m_PowerUps)
            {
                //Build a matrix that retains the entire transformation
                Matrix storeAsteroidTransform = Matrix.CreateTranslation(new Vector3(-p.Origin, 0)) *
                Matrix.CreateRotationZ(p.Rotation) *
                Matrix.CreateTranslation(new Vector3(p.Position, 0));

                //Check Left Turret
                foreach (Bullet b in LeftTurret.Bullets)
                {
                    Bullet currentBullet = b;
                    bool intersected = false;

                    // A bullet is placed by translation only, so its texture counts as unrotated
                    // with its top-left at Position. The power-up is shifted by its origin,
                    // rotated and then moved to its position.
                    Matrix storeBulletTransform = Matrix.CreateTranslation(new Vector3(currentBullet.Position, 0));

                    //First test to determine a pixel might be colliding
                    if (p.BoundingRectangle.Intersects(currentBullet.BoundingRectangle) && currentBullet.IsAlive && p.IsAlive)
                    {
                        //Second Test to refine the check and determine if a pixel actually collided
                        if (IntersectPixels(storeBulletTransform, currentBullet.Width, currentBullet.Height,
                            currentBullet.ColorData, storeAsteroidTransform, p.Width, p.Height,
                            p.ColorData, isRunningSlowly))
                        {
                            intersected = true;
                        }
                    }

                    //Handle Collisions here
                    if (intersected)
                    {
                        // IsAlive is set false but the power-up is not removed here; the hit test
                        // skips it, so a second bullet in the same frame cannot apply it again.
                        p.IsAlive = false;
                        currentBullet.IsAlive = false;
                        // A power-up hit counts as a bullet hit in the shooter's stats but adds no
                        // damage dealt.
                        LeftTurret.StatsManager.Stats.Where(s => s.StatType == StatType.BulletsHit).First().IncrementValue(1);
                        GetParticleSystem(EffectType.PowerUpExplosion).AddParticles(currentBullet.Position, p.Color);
                        
                        if (p.Type == PowerUpType.Health)
                        {
                            // Health is added directly, a flat 50 points; energy and power go
                            // through the turret's own ApplyPowerUp.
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
                            // Bomb pickups feed the shared pool, whichever turret shot them.
                            m_BombCount += p.Bombs;
                        }

                        if (GameMain.SoundFXOn)
                        {
                            p.Sound.Play();
                        }
                    }
                }

                //Check Right Turret
                foreach (Bullet b in RightTurret.Bullets)
                {
                    Bullet currentBullet = b;
                    bool intersected = false;

                    Matrix storeBulletTransform = Matrix.CreateTranslation(new Vector3(currentBullet.Position, 0));

                    //First test to determine a pixel might be colliding
                    if (p.BoundingRectangle.Intersects(currentBullet.BoundingRectangle) && currentBullet.IsAlive && p.IsAlive)
                    {
                        //Second Test to refine the check and determine if a pixel actually collided
                        if (IntersectPixels(storeBulletTransform, currentBullet.Width, currentBullet.Height,
                            currentBullet.ColorData, storeAsteroidTransform, p.Width, p.Height,
                            p.ColorData, isRunningSlowly))
                        {
                            intersected = true;
                        }
                    }

                    //Handle Collisions here
                    if (intersected)
                    {
                        // The right turret's hits follow the same rules. Because the hit test
                        // requires p.IsAlive, a power-up already taken by a left bullet in this
                        // frame is ignored here.
                        p.IsAlive = false;
                        currentBullet.IsAlive = false;
                        RightTurret.StatsManager.Stats.Where(s => s.StatType == StatType.BulletsHit).First().IncrementValue(1);
                        GetParticleSystem(EffectType.PowerUpExplosion).AddParticles(currentBullet.Position, p.Color);

                        if (p.Type == PowerUpType.Health)
                        {
                            RightTurret.Health.AddHealth(50);
                        }
                        else if (p.Type == PowerUpType.Energy)
                        {
                            RightTurret.ApplyPowerUp(PowerUpType.Energy);
                        }
                        else if (p.Type == PowerUpType.Power)
                        {
                            RightTurret.ApplyPowerUp(PowerUpType.Power);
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

        /// <summary>
        /// Handles bullet hits on mines and mines that reach the rail. A hit always removes the
        /// bullet and passes its damage to the mine; when that leaves the mine dying for the first
        /// time, the mine explodes, rumbles both controllers and deals 50 to each asteroid whose
        /// bounding rectangle meets its ExplosionRectangle. A mine reaching x 175 explodes against
        /// the rail and deals 50 to each turret. Unlike the power-up check, the first-stage test
        /// does not look at the mine's IsAlive, so every bullet that overlaps a mine in this frame
        /// is spent and counted.
        /// </summary>
        internal void CheckMineCollisions(bool isRunningSlowly)
        {
            foreach (Mine m in m_Mines)
            {
                //Build a matrix that retains the entire transformation
                Matrix storeMineTransform = Matrix.CreateTranslation(new Vector3(-m.OriginBottom, 0)) *
                Matrix.CreateRotationZ(m.RotationBottom) *
                Matrix.CreateTranslation(new Vector3(m.Position, 0));

                //Check Left Turret
                foreach (Bullet b in LeftTurret.Bullets)
                {
                    Bullet currentBullet = b;
                    bool intersected = false;

                    Matrix storeBulletTransform = Matrix.CreateTranslation(new Vector3(currentBullet.Position, 0));

                    //First test to determine a pixel might be colliding
                    if (m.BoundingRectangle.Intersects(currentBullet.BoundingRectangle) && currentBullet.IsAlive)
                    {
                        //Second Test to refine the check and determine if a pixel actually collided
                        if (IntersectPixels(storeBulletTransform, currentBullet.Width, currentBullet.Height,
                            currentBullet.ColorData, storeMineTransform, m.Width, m.Height,
                            m.ColorData, isRunningSlowly))
                        {
                            intersected = true;
                        }
                    }

                    //Handle Collisions here
                    if (intersected)
                    {
                        currentBullet.IsAlive = false;
                        m.LoseHealth(currentBullet.Damage);
                        LeftTurret.StatsManager.Stats.Where(s => s.StatType == StatType.BulletsHit).First().IncrementValue(1);
                        LeftTurret.StatsManager.Stats.Where(s => s.StatType == StatType.DamageDealt).First().IncrementValue((int)currentBullet.Damage);
                        // The HasBegunDeath check makes the explosion, rumble and area damage
                        // happen once, even when later bullets in the same frame also hit the
                        // mine.
                        if (m.IsDying && !m.HasBegunDeath)
                        {
                            GetParticleSystem(EffectType.FireExplosion).AddParticles(m.Position);
                            m.HasBegunDeath = true;
                            m.IsAlive = false;

                            if (GameMain.SoundFXOn)
                            {
                                m.ExplosionSound.Play();
                            }

                            VibrationManager.SetVibration(LeftPlayerIndex, 50, new TimeSpan(0, 0, 0, 1));
                            VibrationManager.SetVibration(RightPlayerIndex, 50, new TimeSpan(0, 0, 0, 1));

                            //Check for Asteroid collisions
                            foreach (Asteroid a in Asteroids)
                            {
                                Asteroid asteroid = a;

                                // Area damage goes through DamageAsteroid, so asteroids it kills
                                // get explosion effects and count toward AsteroidsDestroyed, but
                                // no turret is credited. Asteroids that are already dying also
                                // take the damage, but their death effects do not repeat.
                                if (m.ExplosionRectangle.Intersects(asteroid.BoundingRectangle))
                                    DamageAsteroid(asteroid, 50, new Vector2(asteroid.Position.X + 5, asteroid.Position.Y + 5));
                            }
                        }
                        // The bullet's burst appears 30 pixels right of its position and is shown
                        // on every mine hit, whether or not the mine died.
                        GetParticleSystem(EffectType.BulletExplosion).AddParticles(new Vector2(currentBullet.Position.X + 30, currentBullet.Position.Y), currentBullet.ExplosionColor, currentBullet.Direction);
                    }
                }

                //Check Right Turret
                foreach (Bullet b in RightTurret.Bullets)
                {
                    Bullet currentBullet = b;
                    bool intersected = false;

                    Matrix storeBulletTransform = Matrix.CreateTranslation(new Vector3(currentBullet.Position, 0));

                    //First test to determine a pixel might be colliding
                    if (m.BoundingRectangle.Intersects(currentBullet.BoundingRectangle) && currentBullet.IsAlive)
                    {
                        //Second Test to refine the check and determine if a pixel actually collided
                        if (IntersectPixels(storeBulletTransform, currentBullet.Width, currentBullet.Height,
                            currentBullet.ColorData, storeMineTransform, m.Width, m.Height,
                            m.ColorData, isRunningSlowly))
                        {
                            intersected = true;
                        }
                    }

                    //Handle Collisions here
                    if (intersected)
                    {
                        currentBullet.IsAlive = false;
                        m.LoseHealth(currentBullet.Damage);
                        RightTurret.StatsManager.Stats.Where(s => s.StatType == StatType.BulletsHit).First().IncrementValue(1);
                        RightTurret.StatsManager.Stats.Where(s => s.StatType == StatType.DamageDealt).First().IncrementValue((int)currentBullet.Damage);
                        if (m.IsDying && !m.HasBegunDeath)
                        {
                            GetParticleSystem(EffectType.FireExplosion).AddParticles(m.Position);
                            m.HasBegunDeath = true;
                            m.IsAlive = false;

                            if (GameMain.SoundFXOn)
                            {
                                m.ExplosionSound.Play();
                            }

                            VibrationManager.SetVibration(LeftPlayerIndex, 50, new TimeSpan(0, 0, 0, 1));
                            VibrationManager.SetVibration(RightPlayerIndex, 50, new TimeSpan(0, 0, 0, 1));

                            //Check for Asteroid collisions
                            foreach (Asteroid a in Asteroids)
                            {
                                Asteroid asteroid = a;

                                if (m.ExplosionRectangle.Intersects(asteroid.BoundingRectangle))
                                    DamageAsteroid(asteroid, 50, new Vector2(asteroid.Position.X + 5, asteroid.Position.Y + 5));
                            }
                        }
                        GetParticleSystem(EffectType.BulletExplosion).AddParticles(new Vector2(currentBullet.Position.X + 30, currentBullet.Position.Y), currentBullet.ExplosionColor, currentBullet.Direction);
                    }
                }

                // Checked after both bullet passes, so a mine shot dead in this frame already has
                // HasBegunDeath set and does no rail damage. A rail hit deals a flat 50 to each
                // turret, however much health the mine had left, and IsAlive false lets the next
                // removal pass drop it.
                if (m.Position.X <= 175 && !m.HasBegunDeath)
                {
                    m.IsAlive = false;
                    m.IsDying = true;
                    GetParticleSystem(EffectType.FireExplosion).AddParticles(m.Position);
                    m.HasBegunDeath = true;
                    LeftTurret.LoseHealth(50, null, true, WeaponSize.Small);
                    RightTurret.LoseHealth(50, null, true, WeaponSize.Small);
                    VibrationManager.SetVibration(LeftPlayerIndex, 50, new TimeSpan(0, 0, 0, 1));
                    VibrationManager.SetVibration(RightPlayerIndex, 50, new TimeSpan(0, 0, 0, 1));
                    if (GameMain.SoundFXOn)
                    {
                        m.ExplosionSound.Play();
                    }
                }
            }
        }

        /// <summary>
        /// Applies the damage and then picks the effect from the asteroid's state. A survivor gets
        /// a damage puff at damagePosition. An asteroid that has just started dying gets one
        /// explosion at its position, an AsteroidsDestroyed count in this mode's stats, its sound,
        /// and a rumble of 50 for one second if it is large or 0.2 for 250 milliseconds otherwise.
        /// HasBegunDeath makes the kill branch run once per asteroid, however many hits follow.
        /// </summary>
        void DamageAsteroid(Asteroid asteroid, float damageAmount, Vector2 damagePosition)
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
                // This is the mode's team-wide tally; the bullet callers credit per-turret hits
                // and damage separately.
                this.StatsManager.Stats.Where(s => s.StatType == StatType.AsteroidsDestroyed).First().IncrementValue(1);

                if (GameMain.SoundFXOn)
                {
                    asteroid.ExplosionSound.Play();
                }

                if (asteroid.Size == AsteroidSize.Large)
                {
                    VibrationManager.SetVibration(LeftPlayerIndex, 50, new TimeSpan(0, 0, 0, 1));
                    VibrationManager.SetVibration(RightPlayerIndex, 50, new TimeSpan(0, 0, 0, 1));
                }
                else
                {
                    VibrationManager.SetVibration(LeftPlayerIndex, 0.2f, new TimeSpan(0, 0, 0, 0, 250));
                    VibrationManager.SetVibration(RightPlayerIndex, 0.2f, new TimeSpan(0, 0, 0, 0, 250));
                }
            }
        }

        /// <summary>
        /// Tests one turret's bullets against the asteroids that are not dying, using the same
        /// bounding-rectangle and then pixel test. For each hit it removes the bullet, damages the
        /// asteroid through DamageAsteroid and credits that turret with a hit and the bullet's
        /// damage. The IsDying filter is checked as each asteroid is reached, so an asteroid killed
        /// partway through its bullet loop still takes the remaining bullets of that turret, while
        /// the other turret's later call skips it.
        /// </summary>
        internal void CheckBulletCollisions(bool isLeftTurret, bool isRunningSlowly)
        {
            if (isLeftTurret)
            {
                foreach (Asteroid a in Asteroids.Where(a => !a.IsDying))
                {
                    Asteroid asteroid = a;

                    //Build a matrix that retains the entire transformation
                    Matrix storeAsteroidTransform = Matrix.CreateTranslation(new Vector3(-asteroid.Origin, 0)) *
                    Matrix.CreateRotationZ(asteroid.Rotation) *
                    Matrix.CreateTranslation(new Vector3(asteroid.Position, 0));

                    //Check Left Turret
                    foreach (Bullet b in LeftTurret.Bullets)
                    {
                        Bullet currentBullet = b;
                        bool intersected = false;

                        Matrix storeBulletTransform = Matrix.CreateTranslation(new Vector3(currentBullet.Position, 0));

                        //First test to determine a pixel might be colliding
                        if (asteroid.BoundingRectangle.Intersects(currentBullet.BoundingRectangle) && currentBullet.IsAlive)
                        {
                            //Second Test to refine the check and determine if a pixel actually collided
                            if (IntersectPixels(storeBulletTransform, currentBullet.Width, currentBullet.Height,
                                currentBullet.ColorData, storeAsteroidTransform, asteroid.Width, asteroid.Height,
                                asteroid.ColorData, isRunningSlowly))
                            {
                                intersected = true;
                            }
                        }

                        //Handle Collisions here
                        if (intersected)
                        {
                            currentBullet.IsAlive = false;
                            DamageAsteroid(asteroid, currentBullet.Damage, new Vector2(currentBullet.Position.X + 5, currentBullet.Position.Y));
                            LeftTurret.StatsManager.Stats.Where(s => s.StatType == StatType.BulletsHit).First().IncrementValue(1);
                            // Damage is truncated to int for the stat: a 12.7 bullet adds 12.
                            LeftTurret.StatsManager.Stats.Where(s => s.StatType == StatType.DamageDealt).First().IncrementValue((int)currentBullet.Damage);

                            // On the killing hit DamageAsteroid has already set HasBegunDeath, so
                            // the second branch here cannot count the same asteroid again.
                            if (!asteroid.IsDying)
                            {
                                GetParticleSystem(EffectType.Damage, asteroid.Size).AddParticles(new Vector2(currentBullet.Position.X + 5, currentBullet.Position.Y));
                            }
                            else if (asteroid.IsDying && !asteroid.HasBegunDeath)
                            {
                                GetParticleSystem(EffectType.Explosion, asteroid.Size).AddParticles(asteroid.Position);
                                asteroid.HasBegunDeath = true;
                                this.StatsManager.Stats.Where(s => s.StatType == StatType.AsteroidsDestroyed).First().IncrementValue(1);
                            }
                            // Unlike the mine case, the burst here sits at the bullet's own
                            // position.
                            GetParticleSystem(EffectType.BulletExplosion).AddParticles(currentBullet.Position, currentBullet.ExplosionColor, currentBullet.Direction);
                        }
                    }
                }
            }
            else
            {
                // The same pass for the right turret's bullets, crediting the right turret's
                // stats.
                foreach (Asteroid a in Asteroids.Where(a => !a.IsDying))
                {
                    Asteroid asteroid = a;

                    //Build a matrix that retains the entire transformation
                    Matrix storeAsteroidTransform = Matrix.CreateTranslation(new Vector3(-asteroid.Origin, 0)) *
                    Matrix.CreateRotationZ(asteroid.Rotation) *
                    Matrix.CreateTranslation(new Vector3(asteroid.Position, 0));

                    //Check Right Turret
                    foreach (Bullet b in RightTurret.Bullets)
                    {
                        Bullet currentBullet = b;
                        bool intersected = false;

                        Matrix storeBulletTransform = Matrix.CreateTranslation(new Vector3(currentBullet.Position, 0));

                        //First test to determine a pixel might be colliding
                        if (asteroid.BoundingRectangle.Intersects(currentBullet.BoundingRectangle) && currentBullet.IsAlive)
                        {
                            //Second Test to refine the check and determine if a pixel actually collided
                            if (IntersectPixels(storeBulletTransform, currentBullet.Width, currentBullet.Height,
                                currentBullet.ColorData, storeAsteroidTransform, asteroid.Width, asteroid.Height,
                                asteroid.ColorData, isRunningSlowly))
                            {
                                intersected = true;
                            }
                        }

                        //Handle Collisions here
                        if (intersected)
                        {
                            currentBullet.IsAlive = false;
                            DamageAsteroid(asteroid, currentBullet.Damage, new Vector2(currentBullet.Position.X + 5, currentBullet.Position.Y));
                            RightTurret.StatsManager.Stats.Where(s => s.StatType == StatType.BulletsHit).First().IncrementValue(1);
                            RightTurret.StatsManager.Stats.Where(s => s.StatType == StatType.DamageDealt).First().IncrementValue((int)currentBullet.Damage);

                            if (!asteroid.IsDying)
                            {
                                GetParticleSystem(EffectType.Damage, asteroid.Size).AddParticles(new Vector2(currentBullet.Position.X + 5, currentBullet.Position.Y));
                            }
                            else if (asteroid.IsDying && !asteroid.HasBegunDeath)
                            {
                                GetParticleSystem(EffectType.Explosion, asteroid.Size).AddParticles(asteroid.Position);
                                asteroid.HasBegunDeath = true;
                                this.StatsManager.Stats.Where(s => s.StatType == StatType.AsteroidsDestroyed).First().IncrementValue(1);
                            }
                            GetParticleSystem(EffectType.BulletExplosion).AddParticles(currentBullet.Position, currentBullet.ExplosionColor, currentBullet.Direction);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Destroys both turrets, every asteroid and every mine, records the final stats and shows
        /// a four-second result popup chosen by SurvivalRating. Update calls it only while the
        /// round is over and no popup is set; setting m_Popup here stops it from running again, and
        /// that popup's completion in Update leads to PostGame. The HasBegunDying flags keep each
        /// turret explosion from repeating.
        /// </summary>
        internal override void UpdateGameEnding()
        {
            if (IsGameOver && m_Popup == null)
            {
                string sound = string.Empty;

                if (!LeftTurret.HasBegunDying)
                {
                    LeftTurret.HasBegunDying = true;
                    GetParticleSystem(EffectType.TurretExplosion).AddParticles(LeftTurret.Position, LeftTurret.ExplosionColor);
                }

                if (!RightTurret.HasBegunDying)
                {
                    RightTurret.HasBegunDying = true;
                    GetParticleSystem(EffectType.TurretExplosion).AddParticles(RightTurret.Position, RightTurret.ExplosionColor);
                }

                // Only the left turret's explosion sound plays, once for both turrets.
                if (GameMain.SoundFXOn)
                {
                    LeftTurret.ExplosionSound.Play();
                }

                VibrationManager.SetVibration(LeftPlayerIndex, 50, new TimeSpan(0, 0, 0, 1));
                VibrationManager.SetVibration(RightPlayerIndex, 50, new TimeSpan(0, 0, 0, 1));

                // Asteroids and mines are flagged dead here without damage, so these ending
                // explosions add nothing to AsteroidsDestroyed.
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

                // TotalTime records the survival clock as it stood when the round ended.
                this.StatsManager.Stats.Where(s => s.StatType == StatType.TotalTime).First().Value = m_SurvivalCounter;
                LeftTurret.StatsManager.Stats.Where(s => s.StatType == StatType.PreferredWeapon).First().Value = LeftTurret.m_WeaponToFireCountDictionary;
                RightTurret.StatsManager.Stats.Where(s => s.StatType == StatType.PreferredWeapon).First().Value = RightTurret.m_WeaponToFireCountDictionary;

                // The message follows the survival time: 15 minutes is rating 3 and shows the
                // minimal-casualties message. SurvivalRating always yields 1 to 5, so exactly one
                // popup is created.
                if (SurvivalRating == 1)
                {
                    m_Popup = new Popup(m_ContentMgr, 4000, string.Format("The Colony was Destroyed!", sound), 325);
                }
                else if (SurvivalRating == 2)
                {
                    m_Popup = new Popup(m_ContentMgr, 4000, string.Format("Colony Saved, Heavy Casualties!", sound), 325);
                }
                else if (SurvivalRating == 3)
                {
                    m_Popup = new Popup(m_ContentMgr, 4000, string.Format("Colony Saved, Minimal Casualties!", sound), 325);
                }
                else if (SurvivalRating == 4)
                {
                    m_Popup = new Popup(m_ContentMgr, 4000, string.Format("Colony Saved, Zero Casualties!", sound), 325);
                }
                else if (SurvivalRating == 5)
                {
                    m_Popup = new Popup(m_ContentMgr, 4000, string.Format("Super Saiyan!", sound), 325);
                }
            }
        }

        /// <summary>
        /// In PreGame and FadingOut it draws the pre-game screen. In FadingIn and Started it draws
        /// the rail, both turrets, the survival clock and the bomb count, and asteroids, mines and
        /// power-ups appear only once Started. The base draw comes last, after this mode's sprites.
        /// </summary>
        internal override void Draw(GameTime gameTime, SpriteBatch spriteBatch, int alphaSeed)
        {
            Color timerColor = Color.Green;
            if (this.GameState == GameState.PreGame || this.GameState == GameState.FadingOut)
            {
                DrawSinglePlayerPreGame(gameTime, spriteBatch, alphaSeed);
            }
            else if (this.GameState == GameState.FadingIn || this.GameState == GameState.Started)
            {
                spriteBatch.Draw(m_LeftRailSprite.Texture, m_LeftRailSprite.Position, Color.White);
                // The glow is tinted white with alphaSeed as its alpha, so the caller's value sets
                // how strongly the rail glows.
                spriteBatch.Draw(m_LeftRailSprite.GlowTexture, m_LeftRailSprite.Position, Color.FromNonPremultiplied(255, 255, 255, alphaSeed));
                LeftTurret.Draw(gameTime, spriteBatch, alphaSeed, !IsInGame);
                RightTurret.Draw(gameTime, spriteBatch, alphaSeed, !IsInGame);

                if (this.GameState == GameState.Started)
                {
                    m_PowerUps.ForEach(p => p.Draw(spriteBatch, gameTime));
                    Asteroids.ForEach(a => a.Draw(gameTime, spriteBatch));
                    m_Mines.ForEach(m => m.Draw(spriteBatch, gameTime));
                }

                // The clock colour follows the rating: green under 7 minutes, then yellow, orange
                // and red, and silver from 30 minutes on.
                switch (SurvivalRating)
                {
                    case 1:
                        timerColor = Color.Green;
                        break;

                    case 2:
                        timerColor = Color.Yellow;
                        break;

                    case 3:
                        timerColor = Color.Orange;
                        break;

                    case 4:
                        timerColor = Color.Red;
                        break;

                    case 5:
                        timerColor = Color.Silver;
                        break;
                }

                spriteBatch.DrawString(m_TimerFont, "Survival Time:", m_TimerPosition, Color.Purple);
                spriteBatch.DrawString(m_TimerFont, m_SurvivalCounter.Format(new string[] { "hh", "mm", "ss", "ml" }),
                    new Vector2(m_TimerPosition.X + 290, m_TimerPosition.Y), timerColor);
                spriteBatch.DrawString(m_TimerFont, string.Format("Bombs: {0}", m_BombCount), m_BombCountPosition, Color.Purple);
            }
            base.Draw(gameTime, spriteBatch, alphaSeed);
        }

        /// <summary>
        /// Derived classes should provide their own interpretation of the incoming GameActions.
        /// </summary>
        /// <param name="playerIndex">PlayerIndex that executed the GameAction</param>
        /// <param name="action">GameAction describing the command</param>
        internal override void HandleAction(PlayerIndex playerIndex, GameAction action)
        {
            switch (action)
            {
                case GameAction.ReleasedLeftBumper:
                    // The bomb fires on button release, only during play and with at least one
                    // bomb left. playerIndex is not checked, so either player spends from the
                    // shared pool. It marks every asteroid and mine dead at once, counts each
                    // asteroid not already dying as destroyed, flashes the screen for 300
                    // milliseconds and rumbles both controllers. Mines cleared this way never
                    // reach the rail, so they deal no turret damage.
                    if (IsInGame && m_BombCount > 0)
                    {
                        m_BombCount--;
                        //Check for Asteroid collisions
                        foreach (Asteroid a in Asteroids)
                        {
                            if (!a.HasBegunDeath)
                            {
                                a.IsDying = true;
                                GetParticleSystem(EffectType.Explosion, a.Size).AddParticles(a.Position);
                                a.HasBegunDeath = true;
                                // One AsteroidsDestroyed is counted for every asteroid the bomb
                                // kills; ones already exploding were counted when shot.
                                this.StatsManager.Stats.Where(s => s.StatType == StatType.AsteroidsDestroyed).First().IncrementValue(1);
                            }
                            // IsAlive false lets the next Update's removal pass empty the field.
                            // With danger then at 0 in the first phase, that same Update adds one
                            // large and one medium.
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

                        Popup = new Popup(m_ContentManager, 300, string.Empty, 0, PopupEffect.Flash);
                        VibrationManager.SetVibration(LeftPlayerIndex, 50, new TimeSpan(0, 0, 0, 1));
                        VibrationManager.SetVibration(RightPlayerIndex, 50, new TimeSpan(0, 0, 0, 1));
                        if (GameMain.SoundFXOn)
                        {
                            SoundContentManager.MineExplosionSound.Play();
                        }
                    }
                    break;
            }

            // The base class still handles every action, the bumper release included.
            base.HandleAction(playerIndex, action);
        }

        /// <summary>
        /// Finds the particle system for asteroid effects. Damage puffs share one system for every
        /// size; small and medium explosions share the small explosion system, and large ones use
        /// the large. First throws InvalidOperationException if no system matches. Any other effect
        /// type returns null, and the callers here pass only Damage and Explosion.
        /// </summary>
        private ParticleSystem GetParticleSystem(EffectType type, AsteroidSize asteroidSize)
        {
            ParticleSystem toReturn = null;

            switch (type)
            {
                case EffectType.Damage:
                    toReturn = ParticleSystems.First(p => p is AsteroidDamageParticleSystem);
                    break;
                case EffectType.Explosion:
                    if (asteroidSize == AsteroidSize.Small || asteroidSize == AsteroidSize.Medium)
                    {
                        toReturn = ParticleSystems.First(p => p is AsteroidExplosionParticleSystem && ((p as AsteroidExplosionParticleSystem).Size == AsteroidSize.Small));
                    }
                    else
                    {
                        toReturn = ParticleSystems.First(p => p is AsteroidExplosionParticleSystem && ((p as AsteroidExplosionParticleSystem).Size == AsteroidSize.Large));
                    }
                    break;
            }

            return toReturn;
        }

        /// <summary>
        /// Maps the remaining effects to their systems: bullet bursts, turret explosions, power-up
        /// bursts and mine fire. Unlisted types return null; every caller here passes one of these
        /// four.
        /// </summary>
        private ParticleSystem GetParticleSystem(EffectType type)
        {
            ParticleSystem toReturn = null;

            switch (type)
            {
                case EffectType.BulletExplosion:
                    toReturn = ParticleSystems.First(p => p is EnergyExplosionParticleSystem);
                    break;
                case EffectType.TurretExplosion:
                    toReturn = ParticleSystems.First(p => p is EnergyExplosionLargeParticleSystem);
                    break;
                case EffectType.PowerUpExplosion:
                    toReturn = ParticleSystems.First(p => p is PowerUpParticleSystem);
                    break;
                case EffectType.FireExplosion:
                    toReturn = ParticleSystems.First(p => p is ExplosionParticleSystem);
                    break;
            }

            return toReturn;
        }

        /// <summary>
        /// Sorts survival time into ratings 1 to 5 with boundaries at 7, 13, 20 and 30 minutes,
        /// each lower bound inclusive: exactly 7:00 is rating 2 and 29:59 is rating 4. The first
        /// test has no lower bound, so every TimeSpan falls into some band and the starting 0 is
        /// never returned.
        /// </summary>
        internal int SurvivalRating
        {
            get
            {
                Int32 toReturn = 0;

                if (m_SurvivalCounter < new TimeSpan(0,7,0))
                {
                    toReturn = 1;
                }
                else if (m_SurvivalCounter >= new TimeSpan(0, 7, 0) && m_SurvivalCounter < new TimeSpan(0, 13, 0))
                {
                    toReturn = 2;
                }
                else if (m_SurvivalCounter >= new TimeSpan(0, 13, 0) && m_SurvivalCounter < new TimeSpan(0, 20, 0))
                {
                    toReturn = 3;
                }
                else if (m_SurvivalCounter >= new TimeSpan(0, 20, 0) && m_SurvivalCounter < new TimeSpan(0, 30, 0))
                {
                    toReturn = 4;
                }
                else if (m_SurvivalCounter >= new TimeSpan(0, 30, 0))
                {
                    toReturn = 5;
                }

                return toReturn;
            }
        }

        /// <summary>
        /// Private wrapper over m_Asteroids; every list access after construction goes through it.
        /// </summary>
        private List<Asteroid> Asteroids
        {
            get { return m_Asteroids; }
            set { m_Asteroids = value; }
        }

        /// <summary>
        /// Weighted count of the asteroids on screen. Update compares it with the 25, 45, 50, 75
        /// and 100 thresholds to decide how much to spawn. Example: one asteroid of each size gives 2 +
        /// 3 + 4 = 9.
        /// </summary>
        internal Int32 DangerLevel
        {
            get
            {
                // Dying asteroids that are still in the list count toward the score until a
                // removal pass drops them.
                Int32 result = 0;
                result += Asteroids.Where(a => a.Size == AsteroidSize.Small).Count() * 2;
                result += Asteroids.Where(a => a.Size == AsteroidSize.Medium).Count() * 3;
                result += Asteroids.Where(a => a.Size == AsteroidSize.Large).Count() * 4;
                return result;
            }
        }

        /// <summary>
        /// This count includes dying asteroids still in the list, so a large that was just shot
        /// keeps blocking a new large until it is removed.
        /// </summary>
        internal Int32 LargeAsteroidCount
        {
            get { return Asteroids.Where(a => a.Size == AsteroidSize.Large).Count(); }
        }

        internal Int32 MediumAsteroidCount
        {
            get { return Asteroids.Where(a => a.Size == AsteroidSize.Medium).Count(); }
        }

        internal Int32 SmallAsteroidCount
        {
            get { return Asteroids.Where(a => a.Size == AsteroidSize.Small).Count(); }
        }
    }
}
