/*
 * Supplies the game's random rolls (hit, miss, dodge, damage, drop offsets, ranges) from one
 * shared instance. Every roll goes through the random property, which swaps in a freshly seeded
 * Random after a random number of uses.
 */
using System;

namespace jalbenex.game
{
    public sealed class GameRandom
    {
        private Random _random;
        private int _times;

        private static GameRandom _instance = new GameRandom();

        public static GameRandom instance { get { return _instance; } }

        public GameRandom()
        {
            _times = 0;
        }

        /// <summary>
        /// Each new Random serves between 10 and 109 calls: if _times is set to 42, that call and
        /// the next 41 reuse it, and call 43 creates another.
        /// </summary>
        public Random random
        {
            get
            {
                if (_times <= 0)
                {
                    _random = new Random();
                    _times = _random.Next(100) + 10;
                }

                _times--;

                return _random;
            }
        }

        public double raw()
        {
            return random.NextDouble();
        }

        public int raw(int max)
        {
            return random.Next(max);
        }

        public int percentage()
        {
            return random.Next(100);
        }

        public bool rate(int r)
        {
            return percentage() < r;
        }

        public bool critical_hit(int r)
        {
            return rate(r);
        }

        public bool miss(int accuracy, int dodge)
        {
            // Hit chance in percent, clamped to 5..95. Example: accuracy 100 and dodge 100 give
            // ln100*1500/(ln100*20) = 75, so the roll misses 25% of the time.
            int ch = (int) (Math.Log(accuracy) * 15 * 100 / (Math.Log(Math.Max(dodge, 1)) * 20));

            if (ch > 95)
            {
                ch = 95;
            }
            else if (ch < 5)
            {
                ch = 5;
            }

            return !rate(ch);
        }

        public double dodge(int accuracy, int dodge)
        {
            // With equal accuracy and dodge, dv is 442413 and ln(1+dv) is about 13, so the result
            // ranges from 0 up to about 1.
            int dv = (int) (442413d * accuracy / dodge);

            double value = Math.Log(1 + raw(dv)) / 13;

            if (value > 1) {
                return 1;
            } else if (value < 0) {
                return 0;
            }else {
                return value;
            }
        }

        public int attack_point(int attack_min, int attack_max, int accuracy)
        {
            int distance = attack_max - attack_min;

            return (int)(raw() * distance) + attack_min;
        }

        public int drop_position(int center)
        {
            // The result lies between center-5 and center+4.
            return center + raw(10) - 5;
        }

        public int shifter_value(int value_min, int value_max)
        {
            return raw(value_max - value_min) + value_min;
        }
    }
}
