/*
 * Represents one gamepad rumble for a player: the constructor starts it on both motors at the
 * given speed, Modify can only strengthen or lengthen it, and ClearVibration stops the pad.
 * Duration is stored here, but nothing in this class counts it down or acts on it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

namespace Light_Fighters
{
    internal class VibrationEvent
    {
        private float m_Speed;
        private PlayerIndex m_PlayerIndex;
        private TimeSpan m_Duration;

        /// <summary>
        /// Vibration starts here, with the same speed on the low- and high-frequency motors.
        /// </summary>
        internal VibrationEvent(PlayerIndex pIndex, float speed, TimeSpan duration)
        {
            this.PlayerIndex = pIndex;
            this.Speed = speed;
            this.Duration = duration;

            GamePad.SetVibration(pIndex, speed, speed);
        }

        /// <summary>
        /// Only raises values, never lowers them. A higher speed is sent to the pad at once.
        /// </summary>
        internal void Modify(float newSpeed, TimeSpan duration)
        {
            if (newSpeed > this.Speed)
            {
                this.Speed = newSpeed;
                GamePad.SetVibration(this.PlayerIndex, newSpeed, newSpeed);
            }

            if (duration > this.Duration)
            {
                // Adds the difference to the old duration, which yields the new duration: 2 s with
                // 3 s requested becomes 2 s + 1 s = 3 s.
                this.Duration = this.Duration.Add(duration - this.Duration);
            }
        }

        /// <summary>
        /// Stops both motors but leaves Speed and Duration unchanged.
        /// </summary>
        internal void ClearVibration()
        {
            GamePad.SetVibration(this.PlayerIndex, 0.0f, 0.0f);
        }

        internal PlayerIndex PlayerIndex
        {
            get
            {
                return m_PlayerIndex;
            }
            set
            {
                m_PlayerIndex = value;
            }
        }

        internal float Speed
        {
            get
            {
                return m_Speed;
            }
            set
            {
                m_Speed = value;
            }
        }

        internal TimeSpan Duration
        {
            get
            {
                return m_Duration;
            }
            set
            {
                m_Duration = value;
            }
        }
    }
}
