/*
 * Lets enemies damage whatever they chase without knowing its class; Player implements it.
 */
using UnityEngine;

namespace Zombie3D
{
    // 敌怪攻击的目标：玩家或守护目标
    public interface ITarget
    {
        Transform GetTransform();
        void OnHit(float damage);
    }
}
