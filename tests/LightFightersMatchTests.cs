/*
 * Plays whole matches through simulated pads to check what happens during play: movement limits,
 * charged and X weapons, boost and shields, special abilities, bullet abilities, death and the
 * post-game, Titan Skirmish settings, the computer opponent, and the two asteroid modes. Each test
 * passes a local iterator to Run from LightFightersTests. The iterator yields step counts, nested
 * scripts or pad actions between its assertions, and each assertion assumes Driver.Run has played
 * the yielded item out before the script resumes. Private game fields are reached by name through
 * Driver.Field and Driver.SetField. Guide.IsTrialMode is static and shared, so a script that
 * switches trial off relies on Run to switch it back on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Light_Fighters;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;
using static Tests.LightFightersTests;

namespace Tests
{
    /// <summary>What a player does in a 002 match, through matches started from the pad.</summary>
    [Collection("Games")]
    public class LightFightersMatchTests
    {
        /// <summary>
        /// Indexed by the number of Right taps made on the fighter selection, so index 0 is the
        /// fighter selected first. The theories below use this array to check which Fighter
        /// subclass the selection produced.
        /// </summary>
        static readonly Type[] Fighters = { typeof(Falcon), typeof(Banshee), typeof(Aurora), typeof(Pariah), typeof(Corsair), typeof(Blaze) };
        /// <summary>
        /// Main weapon of each fighter, in the same index order as Fighters, so MainWeapons[i] is
        /// the bullet type fired by Fighters[i].
        /// </summary>
        static readonly Weapon[] MainWeapons = { Weapon.CrimsonBolt, Weapon.StaticBlaster, Weapon.CorrosiveAcid, Weapon.PulseCannon, Weapon.IceBlast, Weapon.EnergyCyclone };

        /// <summary>
        /// Starts a Skirmish with trial off: the first pad flies fighter number left, a second pad
        /// signs in, joins and flies fighter number right.
        /// </summary>
        static IEnumerable<object> StartSkirmish(GameMain game, Driver pads, int left, int right, int itemDowns = 0)
        {
            // Trial mode is switched off so every fighter and mode is unlocked. Run switches it
            // back on after the script ends.
            Guide.IsTrialMode = false;
            // The second pad is attached before sign-in, so it is already connected when it has to
            // press Start.
            Pad second = pads.AddPad();
            yield return SignIn(game, pads);
            // One Down selects Multiplayer. itemDowns then picks the mode: 0 is Skirmish, 1 is
            // Titan Skirmish and 2 is Team Defense.
            yield return Open(pads, 1, itemDowns);
            // The first Start signs the second pad in, and the second Start joins it as the right
            // player. The Skirmish join test in LightFightersTests checks both steps.
            yield return second.Tap(Pad.Start);
            yield return second.Tap(Pad.Start);
            // Each side taps Right on its own pad, so the left selection moves left times and the
            // right selection moves right times, independently.
            for (int i = 0; i < left; i++)
                yield return pads[0].Tap(Pad.Right);
            for (int i = 0; i < right; i++)
                yield return second.Tap(Pad.Right);
            // Both sides ready with A. The match begins only after both have readied, so the
            // script waits for IsInGame.
            yield return pads[0].Tap(Pad.A);
            yield return second.Tap(Pad.A);
            yield return Until(() => game.ActiveGame.IsInGame);
        }

        /// <summary>Holds A until the charge passes the given value, then releases it.</summary>
        static IEnumerable<object> Charge(Pad pad, Fighter fighter, float charge)
        {
            // A is held across the steps, and ChargeValue is polled once per step. Because this is
            // a do-while, at least one step passes even when the charge already exceeds the
            // target, and the loop ends only when the charge is strictly greater than charge.
            pad.Hold(Pad.A);
            do
                yield return 1;
            while (fighter.ChargeValue <= charge);
            yield return pad.Release(Pad.A);
        }

        /// <summary>
        /// Returns the raw BulletsFired stat value as an object, so callers compare boxed values
        /// with Assert.Equal. First throws if the fighter has no BulletsFired stat.
        /// </summary>
        static object Fired(Fighter fighter)
        {
            return fighter.StatsManager.Stats.First(s => s.StatType == StatType.BulletsFired).Value;
        }

        /// <summary>
        /// Runs once per fighter index. The left pad flies each fighter in turn against Falcon on
        /// the right.
        /// </summary>
        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(3)]
        [InlineData(4)]
        [InlineData(5)]
        public void MainWeaponMovesChargesFiresCostsEnergyAndHits(int fighter)
        {
            Run(Script);

            IEnumerable<object> Script(GameMain game, Driver pads)
            {
                Pad pad = pads[0];
                yield return StartSkirmish(game, pads, fighter, 0);
                Fighter left = game.ActiveGame.LeftTurret, right = game.ActiveGame.RightTurret;
                Assert.IsType(Fighters[fighter], left);

                // Movement is held to 125..594.
                pad.Hold(Pad.Up);
                // The wait ends only when Y equals 125 exactly, so the test relies on movement
                // stopping exactly on the bound. A fighter that overshot or stopped short would
                // leave this wait running.
                yield return Until(() => left.Position.Y == 125);
                yield return pad.Release(Pad.Up);
                pad.Hold(Pad.Down);
                // The same check for the lower bound at 594.
                yield return Until(() => left.Position.Y == 594);
                yield return pad.Release(Pad.Down);
                pad.Hold(Pad.Up);
                // The fighter moves back up to 300 or above before the shooting part starts.
                yield return Until(() => left.Position.Y <= 300);
                yield return pad.Release(Pad.Up);

                // Up to 25 charge fires small, above it large; each shot costs its energy.
                foreach ((float charge, WeaponSize size) in new[] { (0f, WeaponSize.Small), (26f, WeaponSize.Large) })
                {
                    // LastOrDefault gives null when nothing has been fired yet, so the NotSame
                    // check below still proves that a new bullet was added.
                    Bullet last = left.Bullets.LastOrDefault();
                    pad.Hold(Pad.A);
                    // For the 0 target, one step of holding is enough and the shot fires small.
                    // For 26, the loop waits until the charge reaches 26, which is past the 25
                    // limit, so the shot fires large.
                    do
                        yield return 1;
                    while (left.ChargeValue < charge);
                    // Energy is read after charging and before the release, so the drop measured
                    // below covers the shot alone.
                    float energy = left.Energy.EnergyPoints;
                    pad.Release(Pad.A);
                    yield return 1;
                    Bullet shot = left.Bullets.Last();
                    Assert.NotSame(last, shot);
                    Assert.Equal(size, shot.BulletGrade);
                    Assert.Equal(MainWeapons[fighter], shot.Type);
                    // The cost may be one short of RequiredEnergy, which allows for recharge
                    // during the step. For example, a RequiredEnergy of 10 accepts a drop of 9 or
                    // 10.
                    Assert.InRange(energy - left.Energy.EnergyPoints, shot.RequiredEnergy - 1, shot.RequiredEnergy);
                    // Ten steps pass between the two shots, so the second shot is a separate press
                    // and not part of the first.
                    yield return 10;
                }
                // Waits until one of the shots fired above reaches the right fighter and takes
                // some of its starting 100 health.
                yield return Until(() => right.Health.HealthPoints < 100);

                // A shot needs more energy than it costs.
                left.Energy.LoseEnergy(GameConstants.MaxEnergy, PowerUpType.None);
                object fired = Fired(left);
                // A is tapped for one step with no energy, and the BulletsFired count must stay
                // the same.
                yield return pad.Tap(Pad.A, 1);
                Assert.Equal(fired, Fired(left));
            }
        }
    
        /// <summary>
        /// X weapon of each fighter, in the same index order as Fighters. Here the right pad flies
        /// the fighter under test.
        /// </summary>
        static readonly Weapon[] SecondWeapons = { Weapon.NanoOrb, Weapon.VampireRing, Weapon.EmeraldBeam, Weapon.NebulaWave, Weapon.PlasmaBeam, Weapon.DrainingVortex };

        /// <summary>
        /// The fighter under test is flown by the second pad on the right, so X input for player
        /// two is exercised.
        /// </summary>
        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(3)]
        [InlineData(4)]
        [InlineData(5)]
        public void XFiresTheRapidWeaponWhileHeldOrTheAltWeaponOnReleaseAtEverySize(int fighter)
        {
            Run(Script);

            IEnumerable<object> Script(GameMain game, Driver pads)
            {
                yield return StartSkirmish(game, pads, 0, fighter);
                Pad pad = pads[1];
                Fighter right = game.ActiveGame.RightTurret;
                Weapon weapon = SecondWeapons[fighter];
                // A plain X tap fires the X weapon. Last with this predicate throws if no bullet
                // of that type exists.
                yield return pad.Tap(Pad.X);
                Bullet shot = right.Bullets.Last(b => b.Type == weapon);
                // Reflects on a private static field of SoundContentManager named after the weapon
                // with "Sound" appended, and checks that the bullet carries that same sound
                // instance.
                Assert.Same(typeof(SoundContentManager).GetField(weapon + "Sound", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null), shot.Sound);

                // Fired while charged, the X weapon is large, and it flies and hits like the others.
                pad.Hold(Pad.A);
                // Holding A until the charge passes 25 makes the X shot large.
                yield return Until(() => right.ChargeValue > 25);
                // The X action is sent straight to HandleAction. Fighter indexes 2 to 4 use the
                // rapid-fire action and the others use the alt-weapon release, which is the split
                // that the test name describes.
                game.ActiveGame.HandleAction(PlayerIndex.Two, fighter >= 2 && fighter <= 4 ? GameAction.UsingRapidFireWeapon : GameAction.ReleasedAltWeapon);
                shot = right.Bullets.Last();
                Assert.Equal(weapon, shot.Type);
                Assert.Equal(WeaponSize.Large, shot.BulletGrade);
                yield return pad.Release(Pad.A);
                // The charged X shot must still travel across and damage the left fighter.
                yield return Until(() => game.ActiveGame.LeftTurret.Health.HealthPoints < 100);
            }
        }

        /// <summary>
        /// Falcon against Falcon. Boost is tested on the left fighter and shields on the right.
        /// </summary>
        [Fact]
        public void BoostAndShieldsTakeEnergyNotHealth()
        {
            Run(Script);

            IEnumerable<object> Script(GameMain game, Driver pads)
            {
                yield return StartSkirmish(game, pads, 0, 0);
                Fighter left = game.ActiveGame.LeftTurret, right = game.ActiveGame.RightTurret;
                float energy = left.Energy.EnergyPoints;
                // Holding B for a single step must start the boost and already cost some energy.
                pads[0].Hold(Pad.B);
                yield return 1;
                Assert.True(left.IsBoosting);
                Assert.True(left.Energy.EnergyPoints < energy);
                yield return pads[0].Release(Pad.B);
                // Waits for the left fighter's energy to refill to 100 so that it can afford the
                // shot used in the shield check.
                yield return Until(() => left.Energy.EnergyPoints >= 100);

                // A full right trigger on the second pad raises its shields, and the lowest value
                // drops them again.
                yield return pads[1].Axis(Pad.RightTrigger, 32767);
                Assert.True(right.AreShieldsUp);
                energy = right.Energy.EnergyPoints;
                yield return pads[0].Tap(Pad.A, 1);
                // The hit is detected as the shielded fighter losing more than 5 energy below its
                // level when the shields went up, while its health stays at 100.
                yield return Until(() => right.Energy.EnergyPoints < energy - 5);
                Assert.Equal(100, right.Health.HealthPoints);
                yield return pads[1].Axis(Pad.RightTrigger, -32768);
                Assert.False(right.AreShieldsUp);
            }
        }

        /// <summary>
        /// Each InlineData pairs a fighter index with the SpecialAbility enum name of that fighter.
        /// Enum.Parse turns the name into the value.
        /// </summary>
        [Theory]
        [InlineData(0, "Agility")]
        [InlineData(1, "Heal")]
        [InlineData(2, "Reflect")]
        [InlineData(3, "Absorb")]
        [InlineData(4, "Phase")]
        [InlineData(5, "Distortion")]
        public void RightBumperUsesTheSpecialAbilityFor60Energy(int fighter, string name)
        {
            SpecialAbility ability = Enum.Parse<SpecialAbility>(name);
            Run(Script);

            IEnumerable<object> Script(GameMain game, Driver pads)
            {
                yield return StartSkirmish(game, pads, fighter, 0);
                Fighter left = game.ActiveGame.LeftTurret, right = game.ActiveGame.RightTurret;
                Assert.Equal(ability, left.SpecialAbility);
                // With zero armour the full 30 is lost, so health goes from 100 to 70. This gives
                // Heal room to show its effect.
                left.Health.LoseHealth(30, AmorAbsorptionRate.Zero);
                float energy = left.Energy.EnergyPoints;
                yield return pads[0].Tap(Pad.RightBumper);
                // The bumper costs 60 energy. Up to 5 of that may be recovered by recharge during
                // the tap, so any drop from 55 to 60 is accepted.
                Assert.InRange(energy - left.Energy.EnergyPoints, 55, 60);
                switch (ability)
                {
                    case SpecialAbility.Agility: Assert.Equal(6, left.Velocity); break;
                    // Heal is expected to add 10, taking the 70 left above to 80.
                    case SpecialAbility.Heal: Assert.Equal(80, left.Health.HealthPoints); break;
                    case SpecialAbility.Reflect: Assert.True(left.IsReflecting); break;
                    case SpecialAbility.Absorb: Assert.True(left.IsAbsorbing); break;
                    case SpecialAbility.Phase: Assert.True(left.IsPhased); break;
                    // Distortion acts on the opponent: it starts a private timer on the right
                    // fighter, read by field name.
                    case SpecialAbility.Distortion: Assert.True(Driver.Field<TimeSpan>(right, "m_DistortionTimer") > TimeSpan.Zero); break;
                }
            }
        }

        /// <summary>
        /// Each row gives a fighter index, the pad button that fires its bullet, and the
        /// BulletAbility enum name that the bullet must carry.
        /// </summary>
        [Theory]
        [InlineData(0, Pad.X, "Tracking")]
        [InlineData(4, Pad.A, "Freezing")]
        [InlineData(5, Pad.X, "EnergyLeech")]
        [InlineData(1, Pad.X, "HealthLeech")]
        public void BulletAbilitiesTrackFreezeAndLeech(int fighter, int button, string name)
        {
            BulletAbility ability = Enum.Parse<BulletAbility>(name);
            Run(Script);

            IEnumerable<object> Script(GameMain game, Driver pads)
            {
                yield return StartSkirmish(game, pads, fighter, 0);
                Fighter left = game.ActiveGame.LeftTurret, right = game.ActiveGame.RightTurret;
                if (ability == BulletAbility.Tracking)
                {
                    // For Tracking, the target first moves down to at least 450, away from the
                    // shot's starting line. The hit can then come only from a bullet that follows
                    // it.
                    pads[1].Hold(Pad.Down);
                    yield return Until(() => right.Position.Y >= 450);
                    yield return pads[1].Release(Pad.Down);
                }
                // The shooter loses 50 health first so that HealthLeech can be seen as a gain.
                left.Health.LoseHealth(50, AmorAbsorptionRate.Zero);
                // These values are recorded before the shot so that each ability's effect can be
                // compared after the hit.
                float velocity = right.Velocity, rightEnergy = right.Energy.EnergyPoints, health = left.Health.HealthPoints;
                yield return pads[0].Tap(button, 1);
                Bullet shot = left.Bullets.Last();
                Assert.Contains(ability, shot.AbilityList);
                float y = shot.Position.Y;
                yield return Until(() => right.Health.HealthPoints < 100);
                switch (ability)
                {
                    // The target is still low on the field when it is hit, so the tracking bullet
                    // must have turned toward it.
                    case BulletAbility.Tracking: Assert.True(right.Position.Y > 400); break;
                    case BulletAbility.Freezing: Assert.True(right.Velocity < velocity); break;
                    case BulletAbility.EnergyLeech: Assert.True(right.Energy.EnergyPoints < rightEnergy - 5); break;
                    case BulletAbility.HealthLeech: Assert.True(left.Health.HealthPoints > health); break;
                }
            }
        }

        /// <summary>
        /// Falcon against Falcon. The left fighter kills the right one.
        /// </summary>
        [Fact]
        public void AFighterDiesAtZeroHealthAndTheMatchEnds()
        {
            Run(Script);

            IEnumerable<object> Script(GameMain game, Driver pads)
            {
                yield return StartSkirmish(game, pads, 0, 0);
                Fighter left = game.ActiveGame.LeftTurret, right = game.ActiveGame.RightTurret;
                // Falcon's fire animation does not loop: once it has played the barrel is idle.
                yield return pads[0].Tap(Pad.A, 1);
                // After a single shot, the barrel is back on its idle animation.
                Assert.Same(left.m_BarrelIdleAnimation, left.BarrelAnimation);
                // With zero armour the right fighter is left on 1 health, so any one hit finishes
                // it.
                right.Health.LoseHealth(99, AmorAbsorptionRate.Zero);
                // Energy is not refilled, so the loop depends on the left fighter still being able
                // to fire until a hit lands.
                while (!right.IsDead)
                    yield return pads[0].Tap(Pad.A, 1);
                // Health must end at exactly 0, not below it.
                Assert.Equal(0, right.Health.HealthPoints);
                yield return Until(() => game.ActiveGame.GameState == GameState.PostGame);
                // The match's Winner stat names the left player's gamertag.
                Assert.Equal("Player1", game.ActiveGame.StatsManager.Stats.First(s => s.StatType == StatType.Winner).Value);
            }
        }

        /// <summary>
        /// itemDowns 1 starts Titan Skirmish instead of Skirmish.
        /// </summary>
        [Fact]
        public void TitanSkirmishSetsArmourAndRecharge()
        {
            Run(Script);

            IEnumerable<object> Script(GameMain game, Driver pads)
            {
                yield return StartSkirmish(game, pads, 0, 0, 1);
                Fighter left = Assert.IsType<TitanSkirmish>(game.ActiveGame).LeftTurret;
                // In Titan Skirmish fighters get 75% armour and a 0.24 recharge rate.
                Assert.Equal(AmorAbsorptionRate.SeventyFive, left.ArmorPercent);
                Assert.Equal(0.24f, left.EnergyRechargeRate);
                yield return pads[1].Tap(Pad.A, 1);
                Bullet shot = game.ActiveGame.RightTurret.Bullets.Last();
                yield return Until(() => left.Health.HealthPoints < 100);
                // With 75% absorbed, a quarter of the damage gets through. For example, a Damage
                // of 20 leaves 100 - 5 = 95. The comparison allows 3 decimal places.
                Assert.Equal(100 - shot.Damage / 4, left.Health.HealthPoints, 3);
            }
        }

        /// <summary>
        /// item 0 starts Tournament and item 2 starts Quick Match. Both put a computer fighter on
        /// the right.
        /// </summary>
        [Theory]
        [InlineData(0)]
        [InlineData(2)]
        public void TheComputerFighterMovesShieldsFiresAndUsesItsSpecial(int item)
        {
            Run(Script);

            IEnumerable<object> Script(GameMain game, Driver pads)
            {
                Guide.IsTrialMode = false;
                yield return SignIn(game, pads);
                yield return StartSinglePlayer(game, pads, item);
                Fighter left = game.ActiveGame.LeftTurret, ai = game.ActiveGame.RightTurret;
                Assert.True(ai.IsAI);
                float y = ai.Position.Y;

                // In line with the computer it fires.
                while (Convert.ToInt32(ai.StatsManager.Stats.First(s => s.StatType == StatType.BulletsFired).Value) == 0)
                {
                    // Each step the left fighter is topped up to full health and moved onto the
                    // computer's line, until the computer's BulletsFired count leaves 0.
                    // Convert.ToInt32 is needed because the stat value is an object.
                    left.Health.AddHealth(100);
                    left.Position = new Vector2(left.Position.X, ai.Position.Y);
                    yield return 1;
                }
                // The computer must have moved from where it started.
                Assert.NotEqual(y, ai.Position.Y);

                // A shot already 150 past the computer is no threat: it raises no shields.
                left.Energy.AddEnergy(150);
                game.ActiveGame.HandleAction(PlayerIndex.One, GameAction.FiringBullet);
                // The new bullet is moved 150 to the right of the computer on its own line, so it
                // is already beyond it.
                left.Bullets.Last().Position = new Vector2(ai.Position.X + 150, ai.Position.Y);
                yield return 1;
                Assert.False(ai.AreShieldsUp);

                // Out of line it saves energy; eight shots about to hit it make it use its special
                // (below 40 health, which Banshee and Pariah also need; the opponent is random).
                left.Position = new Vector2(left.Position.X, ai.Position.Y > 360 ? 125 : 594);
                // Waiting for 80 energy gives the computer enough for its 60-energy special.
                yield return Until(() => ai.Energy.EnergyPoints >= 80);
                // With zero armour the computer drops by 65. From full health that leaves 35,
                // which is under 40.
                ai.Health.LoseHealth(65, AmorAbsorptionRate.Zero);
                // Each of the eight shots is paid for with 150 added energy and fired directly
                // through HandleAction.
                for (int i = 0; i < 8; i++)
                {
                    left.Energy.AddEnergy(150);
                    game.ActiveGame.HandleAction(PlayerIndex.One, GameAction.FiringBullet);
                }
                // Every bullet of the left fighter is moved to 95 left of the computer on its
                // line, so all of them are about to hit it on the next step.
                left.Bullets.ForEach(b => b.Position = new Vector2(ai.Position.X - 95, ai.Position.Y));
                yield return 1;
                Assert.True(ai.IsSpecialActive);
            }
        }
    
        /// <summary>
        /// Replaces the asteroid list with one small, one medium and two large asteroids. With
        /// weights of 2, 3 and 4 the danger level comes to 2 + 3 + 4 + 4 = 13.
        /// </summary>
        static void OneSmallOneMediumTwoLarge(GameMain game, List<Asteroid> asteroids)
        {
            asteroids.Clear();
            foreach (AsteroidSize size in new[] { AsteroidSize.Small, AsteroidSize.Medium, AsteroidSize.Large, AsteroidSize.Large })
                asteroids.Add(new Asteroid(game.Content, size, new Random(), Color.White));
        }

        /// <summary>
        /// Writes the private m_PosX and m_PosY fields by name. This is used for Mine and PowerUp,
        /// where the tests set the position through the private fields instead of Position.
        /// </summary>
        static void Place(object thing, float x, float y)
        {
            Driver.SetField(thing, "m_PosX", x);
            Driver.SetField(thing, "m_PosY", y);
        }

        /// <summary>
        /// The condition is checked before each shot, so no shot is fired if it already holds.
        /// Before every one-step tap of A, 150 energy is added so energy never stops the loop.
        /// </summary>
        static IEnumerable<object> ShootUntil(Fighter fighter, Pad pad, Func<bool> done)
        {
            while (!done())
            {
                fighter.Energy.AddEnergy(150);
                yield return pad.Tap(Pad.A, 1);
            }
        }

        /// <summary>
        /// item 1 on the single player menu starts Meteor Defense. The test then works on the
        /// match's private lists while it runs.
        /// </summary>
        [Fact]
        public void MeteorDefenseColonyMinesPowerUpsBombsAndDanger()
        {
            Run(Script);

            IEnumerable<object> Script(GameMain game, Driver pads)
            {
                Pad pad = pads[0];
                yield return SignIn(game, pads);
                yield return StartSinglePlayer(game, pads, 1);
                MeteorDefense match = Assert.IsType<MeteorDefense>(game.ActiveGame);
                Fighter left = match.LeftTurret;
                // Another pad's A in a one-fighter game charges nothing.
                match.HandleAction(PlayerIndex.Two, GameAction.HoldingA);
                Assert.False(left.IsCharging);
                // Points 5 below the barrel tip lie on the path of the left fighter's shots, so
                // objects placed there get hit.
                float line = left.BarrelTipPosition.Y + 5;
                // These lists are the match's own, so anything cleared or added here changes the
                // running game directly.
                List<Asteroid> asteroids = Driver.Field<List<Asteroid>>(match, "m_Asteroids");
                List<Mine> mines = Driver.Field<List<Mine>>(match, "m_Mines");
                List<PowerUp> powerUps = Driver.Field<List<PowerUp>>(match, "m_PowerUps");
                Random random = new Random();

                // The danger level weighs small, medium and large asteroids 2, 3 and 4.
                OneSmallOneMediumTwoLarge(game, asteroids);
                // The weights give 2 + 3 + 4 + 4 = 13.
                Assert.Equal(13, match.DangerLevel);

                // An asteroid reaching the colony costs its damage in health.
                asteroids.Clear();
                // A lone small asteroid is placed at (176, 600), and the test waits for it to
                // start dying.
                Asteroid colony = new Asteroid(game.Content, AsteroidSize.Small, random, Color.White) { Position = new Vector2(176, 600) };
                asteroids.Add(colony);
                float health = left.Health.HealthPoints;
                yield return Until(() => colony.IsDying);
                // The loss must equal the asteroid's Damage exactly.
                Assert.Equal(health - colony.Damage, left.Health.HealthPoints);

                // A shot mine damages the asteroids near it.
                asteroids.Clear();
                // The mine sits at x 700 on the shot line. The large asteroid is 60 further right
                // and 110 below it, outside the shot line, so only the mine's blast can reach it.
                Mine mine = new Mine();
                Place(mine, 700, line);
                mines.Add(mine);
                Asteroid near = new Asteroid(game.Content, AsteroidSize.Large, random, Color.White) { Position = new Vector2(760, line + 110) };
                asteroids.Add(near);
                float nearHealth = near.Health;
                yield return ShootUntil(left, pad, () => !mine.IsAlive);
                Assert.True(near.Health < nearHealth);

                // A shot health power-up gives 50 health.
                left.Health.LoseHealth(60, AmorAbsorptionRate.Zero);
                // Health is lowered by 60 first so that the full 50 from the power-up can be seen.
                health = left.Health.HealthPoints;
                // A health power-up is made and placed on the shot line, then shot until it is no
                // longer alive.
                PowerUp powerUp = new PowerUp(PowerUpType.Health, true);
                Place(powerUp, 700, line);
                powerUps.Add(powerUp);
                yield return ShootUntil(left, pad, () => !powerUp.IsAlive);
                Assert.Equal(health + 50, left.Health.HealthPoints);

                // The left bumper drops a bomb that clears asteroids and mines.
                int bombs = Driver.Field<int>(match, "m_BombCount");
                // The rock and the mine keep the positions their constructors gave them, and the
                // bomb must still remove both.
                Asteroid rock = new Asteroid(game.Content, AsteroidSize.Medium, random, Color.White);
                asteroids.Add(rock);
                mine = new Mine();
                mines.Add(mine);
                yield return pad.Tap(Pad.LeftBumper);
                Assert.Equal(bombs - 1, Driver.Field<int>(match, "m_BombCount"));
                Assert.False(rock.IsAlive);
                Assert.False(mine.IsAlive);
            }
        }

        /// <summary>
        /// itemDowns 2 starts Team Defense, and the right fighter does the shooting.
        /// </summary>
        [Fact]
        public void TeamDefenseWeighsDangerBySizeAndTheRightPlayersShotsPassDyingAsteroids()
        {
            Run(Script);

            IEnumerable<object> Script(GameMain game, Driver pads)
            {
                yield return StartSkirmish(game, pads, 0, 0, 2);
                TeamDefense match = Assert.IsType<TeamDefense>(game.ActiveGame);
                List<Asteroid> asteroids = Driver.Field<List<Asteroid>>(match, "m_Asteroids");
                Random random = new Random();
                OneSmallOneMediumTwoLarge(game, asteroids);
                // Same weighting as Meteor Defense: 2 + 3 + 4 + 4 = 13.
                Assert.Equal(13, match.DangerLevel);

                Fighter right = match.RightTurret;
                float line = right.BarrelTipPosition.Y + 5;
                asteroids.Clear();
                // A small asteroid already marked dying sits 60 ahead of the right barrel, and a
                // large live one sits 200 ahead on the same line. The live asteroid can be hit
                // only if the shot passes the dying one.
                Asteroid dying = new Asteroid(game.Content, AsteroidSize.Small, random, Color.White) { Position = new Vector2(right.BarrelTipPosition.X + 60, line), IsDying = true, HasBegunDeath = true };
                Asteroid live = new Asteroid(game.Content, AsteroidSize.Large, random, Color.White) { Position = new Vector2(right.BarrelTipPosition.X + 200, line) };
                asteroids.Add(dying);
                asteroids.Add(live);
                float health = live.Health;
                yield return pads[1].Tap(Pad.A, 1);
                // Thirty steps give the shot time to fly the 200.
                yield return 30;
                Assert.True(live.Health < health);

                // The survival clock counts whole frame times: 60 fixed steps are 60 target frames.
                game.IsFixedTimeStep = true;
                // Two steps let the fixed-step setting take effect before the counter is sampled.
                yield return 2;
                TimeSpan survived = Driver.Field<TimeSpan>(match, "m_SurvivalCounter");
                yield return 60;
                // Each fixed step adds one TargetElapsedTime. For example, a target of 166667
                // ticks makes the 60 steps add 10,000,020 ticks.
                Assert.Equal(60 * game.TargetElapsedTime.Ticks, (Driver.Field<TimeSpan>(match, "m_SurvivalCounter") - survived).Ticks);
            }
        }
    }
}
