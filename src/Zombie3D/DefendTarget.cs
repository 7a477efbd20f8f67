/*
 * An empty GameObject at pos that enemies attack in defense mode; OnHit subtracts damage from hp
 * and fails the level when hp drops to zero or below.
 */
using UnityEngine;

namespace Zombie3D
{
    // 守护模式中敌怪攻击的目标，血量耗尽则关卡失败
    public class DefendTarget : ITarget
    {
        protected Transform targetTransform;
        protected float hp;

        public DefendTarget(Vector3 pos, float hp)
        {
            targetTransform = new GameObject("DefendTarget").transform;
            targetTransform.position = pos;
            this.hp = hp;
        }

        public Transform GetTransform()
        {
            return targetTransform;
        }

        public void OnHit(float damage)
        {
            // Once hp is gone, later hits return early, so LevelFail runs only once.
            if (hp <= 0)
            {
                return;
            }
            hp -= damage;
            if (hp <= 0)
            {
                GameApp.GetInstance().GetGameScene().LevelFail();
            }
        }
    }
}
