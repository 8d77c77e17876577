/*
 * Moves a projectile each physics step with a fixed horizontal speed and a vertical speed that
 * eases toward a falling limit, and turns it to face its motion. On its first trigger contact it
 * damages and pushes units in a 2-by-1 box around it, spawns an explosion effect and destroys
 * itself. AddForce sets the starting speeds, and Start loads the effect prefab that
 * OnTriggerEnter2D later instantiates.
 */
using UnityEngine;

namespace Assets.Scripts.Game.Physic
{
    class Rocket : Destroyer
    {
        //_玩家攻击的话，不再对自己攻击了
        public string shooter;
        //炸弹爆炸预制体
        private GameObject wm;

        public float Gravity = 15;
        public float Accletor = 6;

        /// <summary>
        /// Velocity in units per second: currentspeedX stays as AddForce set it, while
        /// currentspeedY steps toward -Gravity each FixedUpdate.
        /// </summary>
        public float currentspeedX, currentspeedY;

        public bool IsStart = false;

        // Use this for initialization
        void Start()
        {
            wm = GameResource.GetRunTimePrefab(2);
        }

        /// <summary>
        /// Splits force along an angle in degrees, counterclockwise from +x: angle 45 with force 10
        /// gives about 7.07 on each axis.
        /// </summary>
        public void AddForce(float angle, float force)
        {
            currentspeedX = Mathf.Cos(angle * Mathf.Deg2Rad) * force;
            currentspeedY = Mathf.Sin(angle * Mathf.Deg2Rad) * force;
            IsStart = true;
        }

        void FixedUpdate()
        {
            // Vertical speed changes by Accletor per second toward -Gravity, so the fall speed
            // levels off at Gravity.
            currentspeedY = LingerChange(currentspeedY, -Gravity, Accletor);
            float dx = currentspeedX * Time.fixedDeltaTime * GameManager.SpecialTime;
            float dy = currentspeedY * Time.fixedDeltaTime * GameManager.SpecialTime;
            // Heading of this step's displacement, in degrees.
            float angle = Mathf.Atan2(dy, dx) * Mathf.Rad2Deg;

            //_防止NaN
            if (!Mathf.Approximately(dx, 0) || !Mathf.Approximately(dy, 0))
            {
                Vector3 delta = new Vector3(dx, dy);
                //_只有移动了，才旋转
                this.transform.Translate(delta, Space.World);
                //_如果要匹配方向，这里得用绝对角度
                this.transform.Rotate(0, 0, angle - this.transform.rotation.eulerAngles.z);
            }
        }
        
        void OnTriggerEnter2D(Collider2D other)
        {
            //炸弹爆炸，范围内的人受伤
            Vector3 center = this.transform.position;
            var cicleCharacter = Physics2D.OverlapAreaAll(new Vector2(center.x-1, center.y-0.5f), 
                new Vector2(center.x+1, center.y+0.5f), GameManager.PlayerLayer);
            var squreAniml = Physics2D.OverlapAreaAll(new Vector2(center.x - 1, center.y - 0.5f),
                new Vector2(center.x + 1, center.y + 0.5f), GameManager.EnemyLayer);

            //_先处理玩家之类的单位
           foreach(var collider in cicleCharacter)
            {
                // Only circle colliders on the player layer are hit.
                if(collider is CircleCollider2D)
                {
                    Player player = collider.gameObject.GetComponent<Player>();
                    if(player != null)
                    {
                        //_爆炸冲量
                        float forceDirection = player.transform.position.x - center.x;
                        // Push and damage fall off with horizontal distance: 0.5 units right of
                        // center gives a push of 15 to the right and 150 damage, and at the center
                        // damage is 200.
                        float forceOfDestroy = Mathf.Sign(forceDirection) * 10 * (2 - Mathf.Abs(forceDirection));
                        float takeDamage = 100 * (2 - Mathf.Abs(center.x - player.transform.position.x));
                        player.TakeBeatDamage(takeDamage, forceOfDestroy, 5, center, true);
                    }
                        
                }
            }

           //_处理那些羊羊之类的单位
           foreach(var collider in squreAniml)
            {
                BaseHuman human = collider.GetComponent<BaseHuman>();
                if(human != null)
                {
                    //_爆炸冲量
                    float forceDirection = human.transform.position.x - center.x;
                    float forceOfDestroy = Mathf.Sign(forceDirection) * 10 * (2 - Mathf.Abs(forceDirection));
                    float takeDamage = 100 * (2 - Mathf.Abs(center.x - human.transform.position.x));
                    human.TakeBeatDamage(takeDamage, forceOfDestroy, 5, center, true);
                }
            }



            if(wm != null)
            {
                GameObject missileMark = Instantiate(wm);
                if (missileMark != null)
                {
                    missileMark.transform.position = new Vector3(center.x, center.y);
                    missileMark.GetComponent<Animator>().SetTrigger("Destroy");
                }
            }

            // The rocket is removed after its first trigger contact, whatever it touched.
            Destroy(this.gameObject);
        }

        /// <summary>
        /// Moves Start toward Target by speed times the frame time and returns Target if the step
        /// would cross it: Start 0, Target -15, speed 6, step 0.02 gives -0.12.
        /// </summary>
        private float LingerChange(float Start, float Target, float speed)
        {
           if(Mathf.Approximately(Start, Target))
            {
                return Start;
            }

            float sign = Mathf.Sign(Target - Start);
            Start = Start + speed * Time.deltaTime * sign;
            if(Mathf.Approximately(Mathf.Sign(Target-Start), sign))
            {
                return Start;
            }
            else
            {
                return Target;
            }
        }
    }
}
