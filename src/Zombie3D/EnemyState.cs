using System;

namespace Zombie3D
{
    /// <summary>
    /// One state of an enemy: what it does on entering the state and on every frame in it.
    /// The states are shared statics on Enemy.
    /// </summary>
    public class EnemyState
    {
        private Action<Enemy> enter;
        private Action<Enemy, float> update;

        public EnemyState(Action<Enemy> enter, Action<Enemy, float> update)
        {
            this.enter = enter;
            this.update = update;
        }

        public void Enter(Enemy enemy)
        {
            enter(enemy);
        }

        public void NextState(Enemy enemy, float deltaTime)
        {
            update(enemy, deltaTime);
        }
    }
}
