/*
 * Runs timed gamepad rumble. SetVibration turns a weight into a motor strength and keeps one event
 * per player index by changing an existing event rather than adding another. Update counts each
 * event's duration down, stops and removes finished ones, and sets all four pads to zero once none
 * remain. ClearEvents stops everything at once.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Light_Fighters
{
    class VibrationManager
    {
        List<VibrationEvent> m_Events;

        internal VibrationManager()
        {
            m_Events = new List<VibrationEvent>();
        }

        //Handles the duration
        internal void Update(GameTime gameTime)
        {
            for (int i = 0; i < Events.Count; i++)
            {
                // Each event runs down by the elapsed time per frame. An expired event
                // is cleared on the following update.
                if (Events[i].Duration > TimeSpan.Zero)
                {
                    Events[i].Duration = Events[i].Duration.Subtract(gameTime.ElapsedGameTime);
                }
                else
                {
                    Events[i].ClearVibration();
                    // The index steps back, so the element that shifts into slot i is handled now.
                    Events.RemoveAt(i--);
                }
            }

            // Runs on every update while the list is empty, so all four pads are kept silent.
            if (m_Events.Count == 0)
            {
                GamePad.SetVibration(PlayerIndex.One, 0.0f, 0.0f);
                GamePad.SetVibration(PlayerIndex.Two, 0.0f, 0.0f);
                GamePad.SetVibration(PlayerIndex.Three, 0.0f, 0.0f);
                GamePad.SetVibration(PlayerIndex.Four, 0.0f, 0.0f);
            }
            
        }

        /// <summary>
        /// Weights up to 1 pass through as they are, for example 0.7 gives 0.7; 5 gives 0.3, 12
        /// gives 0.5 and 20 gives 0.8.
        /// </summary>
        internal void SetVibration(PlayerIndex pIndex, float weight, TimeSpan duration)
        {

            float vibrationWeight = 0.0f;
            if (weight <= 1.0f)
            {
                vibrationWeight = weight;
            }
            else if (weight > 1.0f && weight < 10.0f)
            {
                vibrationWeight = 0.3f;
            }
            else if (weight >= 10.0f && weight <= 15.0f)
            {
                vibrationWeight = 0.5f;
            }
            else //overkill vibration
            {
                vibrationWeight = 0.8f;
            }


            // A player who already has an event gets that event modified, so a player never gets a
            // second event from this method.
            if (m_Events.Any(e => e.PlayerIndex == pIndex))
            {
                m_Events.First(e => e.PlayerIndex == pIndex).Modify(vibrationWeight, duration);
            }
            else
            {
                m_Events.Add(new VibrationEvent(pIndex, vibrationWeight, duration));
            }
        }

        /// <summary>
        /// Each event is stopped before the list is emptied. Update then sees no events and zeroes
        /// all four pads.
        /// </summary>
        internal void ClearEvents()
        {
            foreach (VibrationEvent vEvent in Events)
            {
                vEvent.ClearVibration();
            }

            Events.Clear();
        }

        internal List<VibrationEvent> Events
        {
            get { return m_Events; }
            set { m_Events = value; }
        }

    }
}
