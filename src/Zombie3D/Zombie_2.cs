namespace Zombie3D
{
    /// <summary>
    /// Muscle zombie: charges at rushSpeed and hits with rushDamage, then walks and hits normally
    /// until rushInterval has passed.
    /// </summary>
    public class Zombie_2 : Enemy
    {
        protected float rushTimer;

        protected override float MoveSpeed
        {
            get { return rushTimer <= 0 ? config.rushSpeed : base.MoveSpeed; }
        }

        protected override string MoveAni
        {
            get { return rushTimer <= 0 ? RunAni : base.MoveAni; }
        }

        protected override void DoChase(float deltaTime)
        {
            rushTimer -= deltaTime;
            base.DoChase(deltaTime);
        }

        protected override void Attack()
        {
            if (rushTimer > 0)
            {
                base.Attack();
                return;
            }
            rushTimer = config.rushInterval;
            PlayAnimation(AttackAni);
            target.OnHit(config.rushDamage);
        }
    }
}
