/*
 * Ground enemy logic driven by an optional command script in BotInfo.Data, then by shoot or melee
 * behaviour. Each OnUpdate first runs DoCommand. While a scripted wait, move or angle command is
 * in progress, the tick ends there. Once the script is done, empty or invalid, the bot targets the
 * living player. With a gun it reloads or drops it when empty, picks an aim angle according to
 * AngleDistance, fires every few ticks and otherwise closes in. Without a gun it strikes when
 * close and walks toward the player. CountShoot is the shared tick counter that times shots and
 * angle changes.
 */
using Assets.Scripts.Game.Map;
using EnemyBehaviors;
using UnityEngine;

namespace Assets.Scripts.Game.AI
{
    public class NormalAi : BaseAi
    {
        /// <summary>
        /// Time.time at which the current wait command started.
        /// </summary>
        private float duration;

        private float nextAngle;

        /// <summary>
        /// Ticks since the last shot or strike; it grows by one on every tick that reaches the end
        /// of OnUpdate.
        /// </summary>
        private int CountShoot;

        /// <summary>
        /// Index of the current opcode in _info.Data; it moves forward past the opcode and its
        /// arguments.
        /// </summary>
        private int iCommand;

        /// <summary>
        /// True when the current command has not yet run its first tick.
        /// </summary>
        private bool zEntryFunction;

        public NormalAi(BotInfo info, Enemy enemy, GameManager manager)
            : base(info, enemy, manager)
        {
        }

        public override void InitAi()
        {
            base.InitAi();
            zEntryFunction = true;
            iCommand = 0;
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
            // A script command still in progress takes the whole tick, so no aiming, shooting or
            // chasing happens until the script ends.
            if (!DoCommand())
            {
                return;
            }
            var target = manager.FindPlayerLiving();
            if (body.GunClass.WeaponInfo.IsGun)
            {
                // With an empty clip the bot drops the weapon if there is no reserve, and reloads
                // otherwise. The early return also skips the CountShoot increment.
                if (body.GunClass.cBullet == 0)
                {
                    if (body.GunClass.cBulletStack == 0)
                    {
                        body.DropWeapon();
                    }
                    else
                    {
                        body.ReloadGun();
                    }
                    return;
                }
                // AngleDistance selects the aim mode. A value of -1 tracks the target, -2 swings
                // between preset angles when CountShoot equals ShootingRate, and any other value
                // randomises around DefaultAngle on the tick right after a shot.
                switch (_info.AngleDistance)
                {
                    case -1:
                        if (target != null)
                        {
                            body.ChangeAngleStepForPosition(target.transform.position);
                        }
                        break;
                    case -2:
                        if (CountShoot == _info.ShootingRate)
                        {
                            nextAngle = 0f;
                            // Within 6 degrees of ±45 the angle returns to 0. Within 6 of 0 it
                            // rises to 15 or 25 plus an integer offset from -5 to 4; for example,
                            // from 3 degrees it might go to 25 - 2 = 23. Any other angle falls
                            // back to the 0 set above.
                            if (Mathf.Abs(body.currentAngle - 45) < 6f || Mathf.Abs(body.currentAngle + 45) < 6f)
                            {
                                nextAngle = 0f;
                            }
                            else if (Mathf.Abs(body.currentAngle) < 6f)
                            {
                                nextAngle = ((Random.Range(0, 2) != 0) ? (15 + Random.Range(-5, 5)) : (25 + Random.Range(-5, 5)));
                            }
                            body.ChangeAngle(nextAngle);
                        }
                        break;
                    default:
                        if (CountShoot == 1)
                        {
                            // For example, DefaultAngle 30 and AngleDistance 10 give an angle
                            // between 20 and 40.
                            nextAngle = _info.DefaultAngle + Random.Range(-_info.AngleDistance, _info.AngleDistance);
                            body.ChangeAngle(nextAngle);
                        }
                        break;
                }
                // The counter resets to 0 and is then incremented to 1. With ShootingRate 3, the
                // bot fires at count 4, so it shoots every 4 ticks, or ShootingRate + 1.
                if (CountShoot > _info.ShootingRate)
                {
                    if (target != null)
                    {
                        body.ChangeDirectionToPosition(target.transform.position);
                        body.Shoot();
                    }
                    CountShoot = 0;
                }
                else if (!body.IsFalling)
                {
                    if (target != null)
                    {
                        // Keeps a standoff distance of 2 to 2.8 units and does not steer while
                        // falling.
                        body.MoveToPosWithDis(target.transform.position, 2f + Random.Range(0f, 0.8f));
                    }
                }
            }
            else
            {
                // The strike needs both the elapsed counter and a horizontal gap under 1.1 units.
                // Until then the counter keeps growing, so the bot hits as soon as it comes into
                // range.
                if (CountShoot > _info.ShootingRate && target != null && Mathf.Abs(target.transform.position.x - body.transform.position.x) < 1.1f)
                {
                    body.ChangeDirectionToPosition(target.transform.position);
                    body.BeatPlayer(2f, 90f);
                    CountShoot = 0;
                }
                if (!body.IsFalling && target != null)
                {
                    // Melee bots close to 0.8 to 1.2 units.
                    body.MoveToPosWithDis(target.transform.position, 0.8f + Random.Range(0f, 0.4f));
                }
            }
            CountShoot++;
        }

        /// <summary>
        /// Returns true when normal AI should run and false while a command is still in progress.
        /// Data holds opcodes, each followed by its arguments. Opcode 1 takes 1 argument (wait),
        /// opcode 2 takes 2 (move to x, y) and opcode 3 takes 3 (angle).
        /// </summary>
        protected bool DoCommand()
        {
            // Past the end of the script, including after the error branches push iCommand beyond
            // Length.
            if ((_info.Data.Length == 0) || (_info.Data.Length <= iCommand))
            {
                return true;
            }
            // An empty entry returns true without advancing, so the same entry is met on each
            // later tick.
            if (string.IsNullOrEmpty(_info.Data[iCommand]))
            {
                return true;
            }
            var command = CommandParser.TryParse(_info.Data[iCommand]);
            switch (command)
            {
                default:
                    // An unknown opcode ends the script by moving the index past the end.
                    iCommand = _info.Data.Length + 1;
                    GameDebug.LogError(string.Format("Thuật toán Ai của Bot không đúng {0} Id = {1} Map = {2}", command, _info.Id, manager.CurrentMap));
                    return true;
                case 1:
                    var wait = CommandParser.TryParseF(_info.Data[iCommand + 1]);
                    // The first tick stores the start time, and later ticks compare against it.
                    // For example, a wait of 2 entered at t=10 advances at the first tick after
                    // t=12, skipping the opcode and its argument.
                    if (zEntryFunction)
                    {
                        duration = Time.time;
                        zEntryFunction = false;
                    }
                    else if (Time.time > duration + wait)
                    {
                        zEntryFunction = true;
                        iCommand += 2;
                    }
                    return false;
                case 2:
                    var posX = CommandParser.TryParseF(_info.Data[iCommand + 1]);
                    var posY = CommandParser.TryParseF(_info.Data[iCommand + 2]);
                    // A coordinate of zero on either axis counts as invalid. The bot logs an error
                    // and abandons the script.
                    if (Mathf.Approximately(posX, 0f) || Mathf.Approximately(posY, 0f))
                    {
                        GameDebug.LogError("Lỗi trong quá trình chạy thuận toán Ai Id = " + _info.Id + manager.CurrentMap);
                        iCommand = _info.Data.Length + 3;
                        return true;
                    }
                    if (zEntryFunction)
                    {
                        // On entry, movement starts only if the bot is grounded. Later ticks
                        // reissue MoveToPos until the bot is within 0.5 on x, then skip the opcode
                        // and both coordinates.
                        if (body.IsGrounded)
                        {
                            body.MoveToPos(new Vector3(posX, posY));
                        }
                        zEntryFunction = false;
                    }
                    else
                    {
                        body.MoveToPos(new Vector3(posX, posY));
                        if (Mathf.Abs(body.transform.position.x - posX) < 0.5)
                        {
                            iCommand += 3;
                            zEntryFunction = true;
                        }
                    }
                    return false;
                case 3:
                    {
                        var posXAngle = CommandParser.TryParseF(_info.Data[iCommand + 1]);
                        var posYAngle = CommandParser.TryParseF(_info.Data[iCommand + 2]);
                        var timeWaitAngle = CommandParser.TryParseF(_info.Data[iCommand + 3]);
                        // Applied in a single tick, then the index skips the opcode and its three
                        // arguments.
                        body.ChangeAngle(posXAngle, posYAngle, timeWaitAngle);
                        iCommand += 4;
                        zEntryFunction = true;
                        return false;
                    }
            }
        }
    }
}
