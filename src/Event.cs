/*
 * Represents a timed effect chosen by index. The constructor maps indices 0 to 9 to a display name
 * and marks the event active. Each Update call counts Duration down by one until the event
 * switches itself off.
 */
using System;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace Hook
{
    class Event
    {
        /// <summary>
        /// Remaining lifetime, counted in Update calls rather than milliseconds. A duration of 3
        /// becomes inactive on the third call (2, 1, 0).
        /// </summary>
        int Duration;
        public int Index;
        public bool Active;
        public string Name;
        public Event(int duration,int index)
        {
            Duration = duration;
            Index = index;
            // An index outside 0 to 9 matches no case and leaves Name null.
            switch (index)
            {

                case (0): Name = "Upside down";
                    break;
                case (1): Name ="Camera rotation";
                    break;
                case (2): Name = "Flashing blocks";
                    break;
                case (3): Name = "Zoomed in";
                    break;
                case (4): Name = "Fall slower";
                    break;
                case (5): Name = "Nuke";  
                    break;
                case (6): Name = "Triple jump";
                    break;
                case (7): Name = "Egg";
                    break;
                case (8): Name = "Flash light";
                    break;
                case 9: Name = "";
                    break;
            }
                Active = true;
        }

        public void Update(GameTime gameTime)
        {
            // The count drops by one per call and gameTime is not read, so the lifetime is a frame
            // count. A starting value of 0 or below ends on the first call.
            Duration--;
            if (Duration <= 0)
                Active = false;
        }

        public void undoEvent()
        {
        }
    }
}
