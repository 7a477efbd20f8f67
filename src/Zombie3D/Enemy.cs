/*
 * Drives each enemy through a state machine of static EnemyState objects that all enemies share,
 * so states are compared by reference. SetState resets stateTime and plays the state's entry clip,
 * and Loop advances stateTime before the state's step. Waiting, coming-out and path states end in
 * chasing, where the enemy walks to attack range and strikes on a cool-down. Hits below a percent
 * of max hp may make it angry, which swaps in rush speed, the run clip and rush damage.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zombie3D
{
    /// <summary>
    /// One enemy's logic, bound to a pooled GameObject; GameScene.Loop runs it every frame. Stats come
    /// from the MonsterConfig of its EnemyType. At 0 hp it leaves the scene's enemy table, goes back
    /// to its pool and calls its die callback with its Name.
    /// </summary>
    public class Enemy
    {
        public const string IdleAni = "Idle";
        public const string WalkAni = "Walk";
        public const string RunAni = "Run";
        public const string AttackAni = "Attack";
        public const string ComeOutAni = "ComeOut";

        // 原地等待，目标进入 WakeUpRange 后追击
        public static EnemyState WAIT_STATE = new EnemyState(e => e.PlayAnimation(IdleAni), (e, dt) => e.DoWait(dt));
        // 从地下钻出，播完后追击
        public static EnemyState COMEOUT_STATE = new EnemyState(e => e.PlayAnimation(ComeOutAni + e.startAniID), (e, dt) => e.DoComeOut(dt));
        // 沿路径点行走，到达终点播放结束动画后追击
        public static EnemyState PATHWALK_STATE = new EnemyState(e => e.PlayAnimation(e.walkAni), (e, dt) => e.DoPathWalk(dt));
        public static EnemyState CHASE_STATE = new EnemyState(e => e.PlayAnimation(e.MoveAni), (e, dt) => e.DoChase(dt));
        // 停止行动
        public static EnemyState IDLE_STATE = new EnemyState(e => e.PlayAnimation(IdleAni), (e, dt) => { });

        protected GameObject enemyObject;
        protected Transform enemyTransform;
        protected Animation animation;
        /// <summary>
        /// Last clip started; DoChase compares against it so the move clip is not restarted every
        /// frame, and DoPathWalk times end clips by it.
        /// </summary>
        protected string curAnimation;

        protected EnemyState state;
        /// <summary>
        /// Seconds since SetState, or since the latest end clip started.
        /// </summary>
        protected float stateTime;
        protected ITarget target;
        protected MonsterConfig config;
        protected float hp;
        protected float maxHp;
        protected int endlessModeWaveCount;
        protected StringParamDelegate dieCallBack;

        protected int startAniID;
        protected float angeryBloodPercent;
        protected float angeryProbability;
        /// <summary>
        /// Set the first time hp drops below the rage threshold, so the rage roll happens at most
        /// once.
        /// </summary>
        protected bool angeryChecked;
        protected bool isAngery;

        protected float attackRange = 1.5f;
        /// <summary>
        /// Seconds until the next attack is allowed; at 0 the first attack in range is immediate.
        /// </summary>
        protected float attackTimer;

        protected List<Transform> pathPoints;
        protected PathEndState pathEndState;
        protected string walkAni;
        protected int pathIndex;
        protected int endAniIndex;

        public EnemyType EnemyType { get; set; }
        public string Name { get; set; }
        public float WakeUpRange { get; set; }

        protected virtual float MoveSpeed
        {
            get { return isAngery ? config.rushSpeed : config.walkSpeed; }
        }

        protected virtual string MoveAni
        {
            get { return isAngery ? RunAni : WalkAni; }
        }

        public void SetTarget(ITarget target)
        {
            this.target = target;
        }

        public void SetEndlessModeWaveCount(int count)
        {
            endlessModeWaveCount = count;
        }

        public void SetPathPoint(List<Transform> points, PathEndState endState, string walkAni)
        {
            pathPoints = points;
            pathEndState = endState;
            this.walkAni = walkAni;
        }

        public void Init(GameObject obj, EnemyState state, int startAniID, float angeryBloodPercent, float angeryProbability)
        {
            enemyObject = obj;
            enemyTransform = obj.transform;
            animation = obj.GetComponent<Animation>();
            this.startAniID = startAniID;
            this.angeryBloodPercent = angeryBloodPercent;
            this.angeryProbability = angeryProbability;

            // EnemyType must be set before Init because it selects the config; the hp below also
            // folds in endlessModeWaveCount, e.g. config hp 100 at wave count 3 gives 130.
            config = GameApp.GetInstance().GetMonsterConfig(EnemyType);
            // 无尽模式每波血量增加10%
            maxHp = config.hp * (1 + 0.1f * endlessModeWaveCount);
            hp = maxHp;
            SetState(state);
        }

        // 循环波次每圈血量增加20%
        public void IncreaseEndlessModeHP(int lap)
        {
            // Scales by the current maxHp: 130 with lap 2 gives 130 + 52 = 182, and hp refills to
            // it.
            maxHp += maxHp * 0.2f * lap;
            hp = maxHp;
        }

        // 精英怪双倍血量
        public void SetElite()
        {
            maxHp *= 2;
            hp = maxHp;
        }

        public void SetDieCallBack(StringParamDelegate callBack)
        {
            dieCallBack = callBack;
        }

        public void SetState(EnemyState newState)
        {
            state = newState;
            stateTime = 0;
            state.Enter(this);
        }

        public void Loop(float deltaTime)
        {
            stateTime += deltaTime;
            state.NextState(this, deltaTime);
        }

        public Transform GetTransform()
        {
            return enemyTransform;
        }

        public void OnHit(float damage, bool headShot)
        {
            hp -= damage;
            // A killing hit returns at once, so it neither wakes the enemy nor rolls rage.
            if (hp <= 0)
            {
                OnKilled(headShot);
                return;
            }
            if (state == WAIT_STATE)
            {
                // Any hit the enemy survives while waiting starts the chase, whatever WakeUpRange
                // is.
                SetState(CHASE_STATE);
            }
            // 血量低于阈值时只判定一次是否暴怒
            if (!angeryChecked && hp < maxHp * angeryBloodPercent / 100f)
            {
                // Threshold example: maxHp 200 and angeryBloodPercent 30 give 60, so the roll
                // happens on the first hit that leaves hp under 60.
                angeryChecked = true;
                isAngery = ZombieMath.Math.RandomRate(angeryProbability);
                // A chasing enemy switches to the run clip now; other states get it when they
                // enter chase, since MoveAni reads isAngery.
                if (isAngery && state == CHASE_STATE)
                {
                    PlayAnimation(MoveAni);
                }
            }
        }

        protected void OnKilled(bool headShot)
        {
            DynamicData dynamicData = Singleton<DynamicData>.Instance;
            GameState gameState = GameApp.GetInstance().GetGameState();
            dynamicData.KillNum++;
            gameState.totalKillNum++;
            if (headShot)
            {
                dynamicData.HeadShotNum++;
                gameState.totalHeadShotNum++;
            }
            // The kill's score goes to the scene's WaveScore before the enemy leaves.
            GameApp.GetInstance().GetGameScene().WaveScore += config.score;
            Die();
        }

        // 离开场景敌怪表并回到对象池；每次死亡都告知任务
        protected void Die()
        {
            hp = 0;
            // OnDie runs first, before the enemy leaves the table and its GameObject returns to
            // the pool.
            OnDie();
            Singleton<MissionMgr>.Instance.SetEnemyDie(EnemyType);
            GameScene gameScene = GameApp.GetInstance().GetGameScene();
            gameScene.GetEnemies().Remove(Name);
            gameScene.GetEnemyPool(EnemyType).ReturnObject(enemyObject);
            if (dieCallBack != null)
            {
                dieCallBack(Name);
            }
        }

        protected virtual void OnDie()
        {
        }

        protected void PlayAnimation(string name)
        {
            curAnimation = name;
            animation.Play(name);
        }

        protected float DistanceToTarget()
        {
            Vector3 d = target.GetTransform().position - enemyTransform.position;
            // Height is dropped, so attack, wake and explode ranges are horizontal.
            d.y = 0;
            return d.magnitude;
        }

        // 在水平面上朝 pos 移动，到达时返回 true
        protected bool MoveTo(Vector3 pos, float stopDistance, float deltaTime)
        {
            Vector3 dir = pos - enemyTransform.position;
            dir.y = 0;
            float step = MoveSpeed * deltaTime;
            FaceTo(pos);
            // Example: 5 units away, stopDistance 1.5, speed 3 and deltaTime 0.5 give a 1.5 step;
            // at 2.5 away the 1.0 left fits in a step, so it moves exactly 1.0, stops 1.5 short
            // and returns true.
            if (dir.magnitude - stopDistance <= step)
            {
                // Max(0) keeps an enemy already inside stopDistance from backing away.
                enemyTransform.position += dir.normalized * Mathf.Max(0, dir.magnitude - stopDistance);
                return true;
            }
            enemyTransform.position += dir.normalized * step;
            return false;
        }

        protected void FaceTo(Vector3 pos)
        {
            Vector3 dir = pos - enemyTransform.position;
            dir.y = 0;
            // Skips turning when the point is straight above or below, so LookRotation never gets
            // a zero vector.
            if (dir.magnitude > 0.001f)
            {
                enemyTransform.rotation = Quaternion.LookRotation(dir);
            }
        }

        protected virtual void DoWait(float deltaTime)
        {
            if (DistanceToTarget() <= WakeUpRange)
            {
                SetState(CHASE_STATE);
            }
        }

        protected virtual void DoComeOut(float deltaTime)
        {
            // The clip name joins ComeOut and startAniID, e.g. ComeOut2; without that clip the
            // length is 0 and the chase starts on the next frame.
            if (stateTime >= AnimationLength(ComeOutAni + startAniID))
            {
                SetState(CHASE_STATE);
            }
        }

        protected virtual void DoPathWalk(float deltaTime)
        {
            if (pathIndex < pathPoints.Count)
            {
                if (MoveTo(pathPoints[pathIndex].position, 0, deltaTime))
                {
                    pathIndex++;
                    if (pathIndex == pathPoints.Count)
                    {
                        PlayEndAnimation(0);
                    }
                }
                return;
            }
            // All end clips are done, or none are defined, so the chase begins.
            if (endAniIndex >= pathEndState.endAniNames.Count)
            {
                SetState(CHASE_STATE);
            }
            else if (stateTime >= AnimationLength(curAnimation))
            {
                // Each end clip runs for its length divided by its speed, timed from
                // PlayEndAnimation's reset of stateTime.
                PlayEndAnimation(endAniIndex + 1);
            }
        }

        protected void PlayEndAnimation(int index)
        {
            endAniIndex = index;
            stateTime = 0;
            if (index < pathEndState.endAniNames.Count)
            {
                PlayAnimation(pathEndState.endAniNames[index]);
                AnimationState aniState = animation[curAnimation];
                if (aniState != null)
                {
                    // Speeds pair with names by index and a missing speed means 1, e.g. speed 0.5
                    // on a 2 s clip holds it 4 s.
                    aniState.speed = index < pathEndState.speeds.Count ? pathEndState.speeds[index] : 1;
                }
            }
        }

        // 按播放速度的动画时长；没有该片段时为0，直接进入下一步
        protected float AnimationLength(string name)
        {
            AnimationState aniState = animation[name];
            return aniState == null ? 0 : aniState.length / aniState.speed;
        }

        protected virtual void DoChase(float deltaTime)
        {
            // Counts down even while moving, so a long chase ends with an attack ready.
            attackTimer -= deltaTime;
            if (DistanceToTarget() > attackRange)
            {
                if (curAnimation != MoveAni)
                {
                    PlayAnimation(MoveAni);
                }
                // Stops at attackRange, 1.5 units, the same distance the check above uses.
                MoveTo(target.GetTransform().position, attackRange, deltaTime);
            }
            else if (attackTimer <= 0)
            {
                FaceTo(target.GetTransform().position);
                attackTimer = config.attackRate;
                Attack();
            }
        }

        protected virtual void Attack()
        {
            PlayAnimation(AttackAni);
            // Damage lands when the clip starts, not at a point within it.
            target.OnHit(isAngery ? config.rushAttackDamage : config.damage);
        }
    }
}
