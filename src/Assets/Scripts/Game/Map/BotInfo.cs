using System;
using System.Globalization;
using UnityEngine;

namespace Assets.Scripts.Game.Map
{
    /// <summary>
    /// A bot of a map. A [Bot] line holds, comma separated: id, waiting (1: it comes once the bots before it are
    /// dead), time (seconds after the bot before it, or after they died when waiting), x, y, dir (1 right, 0 left),
    /// weapon, skin, blood, ai type, bullet stacks, speed, bullets, the AI's script (commands separated by ';'),
    /// default angle, angle distance, shooting rate.
    /// </summary>
    public class BotInfo
    {
        public int Id;
        public bool IsWaiting;
        public float Time;
        public Vector3 Position;
        public bool Dir;
        public int Weaponid;
        public string Skin;
        public float Blood;
        public int Aitype;
        public int Bulletstack;
        public float Speed;
        public int Bullet;
        public string[] Data;
        public float DefaultAngle;
        public int AngleDistance;
        public int ShootingRate;

        /// <summary>
        /// Null for a line that does not parse.
        /// </summary>
        public static BotInfo ParseBot(string line)
        {
            string[] v = line.Split(',');
            if (v.Length != 17)
                return null;
            try
            {
                return new BotInfo
                {
                    Id = int.Parse(v[0]),
                    IsWaiting = v[1] == "1",
                    Time = ParseFloat(v[2]),
                    Position = new Vector3(ParseFloat(v[3]), ParseFloat(v[4]), 0),
                    Dir = v[5] == "1",
                    Weaponid = int.Parse(v[6]),
                    Skin = v[7],
                    Blood = ParseFloat(v[8]),
                    Aitype = int.Parse(v[9]),
                    Bulletstack = int.Parse(v[10]),
                    Speed = ParseFloat(v[11]),
                    Bullet = int.Parse(v[12]),
                    Data = v[13].Length == 0 ? new string[0] : v[13].Split(';'),
                    DefaultAngle = ParseFloat(v[14]),
                    AngleDistance = int.Parse(v[15]),
                    ShootingRate = int.Parse(v[16]),
                };
            }
            catch (FormatException)
            {
                return null;
            }
        }

        private static float ParseFloat(string text)
        {
            return float.Parse(text, CultureInfo.InvariantCulture);
        }

        private static readonly int[][] RandomWeapons = { new[] { 4, 5, 10 }, new[] { 5, 6, 7, 11 }, new[] { 6, 7, 8, 9 } };

        /// <summary>
        /// A random bot of the endless map, stronger, faster and quicker to fire the harder it is: a gunman
        /// (ai type 0, no script) or now and then a bomber (ai type 3), coming in from either side.
        /// </summary>
        public static BotInfo RandomBot(BotRandomType type = BotRandomType.Easy)
        {
            int level = (int)type;
            bool fromLeft = UnityEngine.Random.Range(0, 2) == 0;
            bool bomber = UnityEngine.Random.Range(0, 6) == 0;
            int[] weapons = RandomWeapons[level];
            return new BotInfo
            {
                Id = UnityEngine.Random.Range(1000, 9999),
                Position = new Vector3(fromLeft ? 0.5f : 7.5f, -0.6f, 0),
                Dir = fromLeft,
                Weaponid = bomber ? BaseHuman.HandWeaponId : weapons[UnityEngine.Random.Range(0, weapons.Length)],
                Skin = UnityEngine.Random.Range(0, 4) + "_" + UnityEngine.Random.Range(-1, 10) + "_-1_-1_" + UnityEngine.Random.Range(-1, 4) + "_-1",
                Blood = 100 + 50 * level,
                Aitype = bomber ? 3 : 0,
                Bulletstack = 2 + level,
                Speed = 1.5f + 0.5f * level,
                Bullet = 10,
                Data = new string[0],
                DefaultAngle = 0,
                AngleDistance = 10,
                ShootingRate = 12 - 3 * level,
            };
        }
    }
}
