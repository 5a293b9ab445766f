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
        static readonly Type[] Fighters = { typeof(Falcon), typeof(Banshee), typeof(Aurora), typeof(Pariah), typeof(Corsair), typeof(Blaze) };
        static readonly Weapon[] MainWeapons = { Weapon.CrimsonBolt, Weapon.StaticBlaster, Weapon.CorrosiveAcid, Weapon.PulseCannon, Weapon.IceBlast, Weapon.EnergyCyclone };

        /// <summary>
        /// Starts a Skirmish with trial off: the first pad flies fighter number left, a second pad
        /// signs in, joins and flies fighter number right.
        /// </summary>
        static IEnumerable<object> StartSkirmish(GameMain game, Driver pads, int left, int right, int itemDowns = 0)
        {
            Guide.IsTrialMode = false;
            Pad second = pads.AddPad();
            yield return SignIn(game, pads);
            yield return Open(pads, 1, itemDowns);
            yield return second.Tap(Pad.Start, 1);
            yield return second.Tap(Pad.Start);
            for (int i = 0; i < left; i++)
                yield return pads[0].Tap(Pad.Right);
            for (int i = 0; i < right; i++)
                yield return second.Tap(Pad.Right);
            yield return pads[0].Tap(Pad.A);
            yield return second.Tap(Pad.A);
            yield return Until(() => game.ActiveGame.IsInGame);
        }

        /// <summary>Holds A until the charge passes the given value, then releases it.</summary>
        static IEnumerable<object> Charge(Pad pad, Fighter fighter, float charge)
        {
            pad.Hold(Pad.A);
            do
                yield return 1;
            while (fighter.ChargeValue <= charge);
            yield return pad.Release(Pad.A);
        }

        static object Fired(Fighter fighter)
        {
            return fighter.StatsManager.Stats.First(s => s.StatType == StatType.BulletsFired).Value;
        }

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
                yield return Until(() => left.Position.Y == 125);
                yield return pad.Release(Pad.Up);
                pad.Hold(Pad.Down);
                yield return Until(() => left.Position.Y == 594);
                yield return pad.Release(Pad.Down);
                pad.Hold(Pad.Up);
                yield return Until(() => left.Position.Y <= 300);
                yield return pad.Release(Pad.Up);

                // Up to 25 charge fires small, above it large; each shot costs its energy.
                foreach ((float charge, WeaponSize size) in new[] { (0f, WeaponSize.Small), (26f, WeaponSize.Large) })
                {
                    Bullet last = left.Bullets.LastOrDefault();
                    pad.Hold(Pad.A);
                    do
                        yield return 1;
                    while (left.ChargeValue < charge);
                    float energy = left.Energy.EnergyPoints;
                    pad.Release(Pad.A);
                    yield return 1;
                    Bullet shot = left.Bullets.Last();
                    Assert.NotSame(last, shot);
                    Assert.Equal(size, shot.BulletGrade);
                    Assert.Equal(MainWeapons[fighter], shot.Type);
                    Assert.InRange(energy - left.Energy.EnergyPoints, shot.RequiredEnergy - 1, shot.RequiredEnergy);
                    yield return 10;
                }
                yield return Until(() => right.Health.HealthPoints < 100);

                // A shot needs more energy than it costs.
                left.Energy.LoseEnergy(GameConstants.MaxEnergy, PowerUpType.None);
                object fired = Fired(left);
                yield return pad.Tap(Pad.A, 1);
                Assert.Equal(fired, Fired(left));
            }
        }
    }
}
