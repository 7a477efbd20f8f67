/*
 * Tracks the player's hp, gun and single active buff, and passes shots on to enemies and the
 * player's death on to the scene's LevelCtrl. Init must run first, because the other methods read
 * the transform, weapon and hp it sets. The DAMAGE buff doubles shot damage and DEFENCE halves
 * damage taken. Loop counts the buff down and shows the remaining time on the endless-mode HUD
 * when that page is open.
 */
using UnityEngine;

namespace Zombie3D
{
    /// <summary>
    /// The player: hp from PlayerConfig, the gun in equip slot 0, and one lucky-box buff at a time
    /// for 30 s. Fire is the in-game fire button.
    /// </summary>
    public class Player : ITarget
    {
        public const float BuffTime = 30f;

        protected GameObject playerObject;
        protected Transform playerTransform;
        protected Weapon weapon;
        protected float hp;
        protected bool enable = true;
        protected BuffType buff = BuffType.NONE;
        protected float buffLastTime;

        public void Init(GameObject obj)
        {
            playerObject = obj;
            playerTransform = obj.transform;
            hp = GameApp.GetInstance().GetPlayerConfig().hp;
            GameState gameState = GameApp.GetInstance().GetGameState();
            // Slot 0 is read only here, so a later change to slot 0 does not change the gun Fire
            // uses.
            weapon = gameState.GetWeapons()[gameState.GetRectToWeaponMap()[0]];
        }

        public Transform GetTransform()
        {
            return playerTransform;
        }

        public void SetEnable(bool enable)
        {
            this.enable = enable;
        }

        public void Loop(float deltaTime)
        {
            if (buff == BuffType.NONE)
            {
                return;
            }
            buffLastTime -= deltaTime;
            UIEndlessMode hud = GetEndlessHUD();
            if (hud != null)
            {
                // Clamped so the HUD shows 0, not a negative time, on the last frame.
                hud.SetBuffLastTime(Mathf.Max(buffLastTime, 0));
            }
            if (buffLastTime <= 0)
            {
                ClearBuff();
            }
        }

        // 沿正前方射击第一个敌怪，击中包围盒顶部四分之一为爆头（双倍伤害）
        public void Fire()
        {
            if (!enable || hp <= 0)
            {
                return;
            }
            RaycastHit hit;
            // Starts one unit above the player's origin and hits only colliders on the Enemy
            // layer.
            if (!Physics.Raycast(playerTransform.position + Vector3.up, playerTransform.forward, out hit, Mathf.Infinity, 1 << (int)Layer.Enemy))
            {
                return;
            }
            Enemy enemy;
            // Enemies are keyed by object name, so a hit collider whose name is not a key is
            // ignored.
            if (!GameApp.GetInstance().GetGameScene().GetEnemies().TryGetValue(hit.collider.gameObject.name, out enemy))
            {
                return;
            }
            Bounds box = hit.collider.bounds;
            // Example: a box from y 0 to 2 has its head line at 1.5, so a hit at 1.6 is a head
            // shot.
            bool headShot = hit.point.y >= box.max.y - box.size.y * 0.25f;
            // The buff and a head shot stack: weapon damage 10 becomes 40.
            float damage = buff == BuffType.DAMAGE ? weapon.Damage * 2 : weapon.Damage;
            enemy.OnHit(headShot ? damage * 2 : damage, headShot);
        }

        public void OnHit(float damage)
        {
            // Hits after death are dropped, so OnPlayerDie runs only on the hit that takes hp to
            // zero or below.
            if (hp <= 0)
            {
                return;
            }
            hp -= buff == BuffType.DEFENCE ? damage * 0.5f : damage;
            if (hp <= 0)
            {
                GameApp.GetInstance().GetGameScene().GetLevelCtrl().OnPlayerDie();
            }
        }

        public void SetBuff(BuffType type)
        {
            buff = type;
            buffLastTime = BuffTime;
            UIEndlessMode hud = GetEndlessHUD();
            if (hud != null)
            {
                hud.SetBuffEnable(true, type);
            }
        }

        public void ClearBuff()
        {
            if (buff == BuffType.NONE)
            {
                return;
            }
            buff = BuffType.NONE;
            buffLastTime = 0;
            UIEndlessMode hud = GetEndlessHUD();
            if (hud != null)
            {
                hud.SetBuffEnable(false);
            }
        }

        // 只有无尽模式有界面
        protected UIEndlessMode GetEndlessHUD()
        {
            return Singleton<UIMgr>.Instance.GetUI(UIPage.UIEndlessMode) as UIEndlessMode;
        }
    }
}
