/*
 * Turns a level's completion time in milliseconds into a score from three thresholds given in
 * whole seconds. medalScore picks the best medal the time beats, and getScoreforTime adds a speed
 * bonus on top. Both write the public fields prize, ScoreForMedal and scoreForTime, which hold the
 * latest call's results.
 */
using System.Linq;

namespace Hook
{
    class MedalTimes
    {
        int Gold;
        int Silver;
        int Bronze;

        // Get Methods;
        public int GoldTime()
        {
            return Gold;
        }
        public int SilverTime()
        {
            return Silver;
        }
        public int BronzeTime()
        {
            return Bronze;
        }
        public int ScoreForMedal = 0;
        public int scoreForTime = 0;
        public string prize = "None";
        public MedalTimes(int[] times)
        {
            prize = "None";
            // The array must hold Gold, Silver and Bronze in that order; fewer than three entries
            // throws IndexOutOfRangeException.
            Gold = times[0];
            Silver = times[1];
            Bronze = times[2];
        }
        // Used to calcualte player's socre based on Timing, Medal acheivement
        public int getScoreforTime(float TotalTime) // SecondSpentoTheLevel
        {
            int score = 0;                          // Just to calcualte score using time that player spent

            int bonus = 0;                          // High score for hurry.



            score += medalScore(TotalTime);
            
            // With Bronze 60 and TotalTime 42500 ms: 42 whole seconds, so the bonus is (57 - 42) *
            // 4 = 60.
            bonus = ((Bronze - 3) - (int)(TotalTime / 1000)) * 4;                             // subtracted 3 seconds from Bronze time, and added 4 points per seconds under that.

           

            if (bonus > 0)
            {
                score += bonus;
                scoreForTime = bonus;
            }
            return score;

        }

        public int medalScore(float TotalTime)
        {
            int seconds = (int)TotalTime / 1000;
            int medalScore = 0;

            // The comparisons are strict and tried from Gold down, so with Gold 30, exactly 30
            // seconds earns Silver.
            if (seconds < Gold)
            {
                prize = "Gold";
                medalScore += 200;
            }
            else if (seconds < Silver)
            {
                prize = "Silver";
                medalScore += 100;
            }
            else if (seconds < Bronze)
            {
                prize = "Bronze";
                medalScore += 60;
            }
            else
                prize = "None";

            ScoreForMedal = medalScore;
            return medalScore;
        }
    }
}
