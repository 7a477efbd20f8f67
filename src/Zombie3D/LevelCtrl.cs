using System.Collections.Generic;
using UnityEngine;

namespace Zombie3D
{
    /// <summary>
    /// Level controller: the level is won when every spawner of the scene has reported that all its
    /// enemies died, and lost when the player dies.
    /// </summary>
    public class LevelCtrl
    {
        public LevelTarget target = LevelTarget.NORMAL;

        protected GameScene gameScene;
        protected List<GameObject> clearedSpawners = new List<GameObject>();

        public LevelCtrl(GameScene gameScene)
        {
            this.gameScene = gameScene;
        }

        public virtual void Start()
        {
        }

        public virtual void Loop(float deltaTime)
        {
        }

        public virtual void OnAllEnemyDie(GameObject spawner)
        {
            if (!clearedSpawners.Contains(spawner))
            {
                clearedSpawners.Add(spawner);
            }
            if (clearedSpawners.Count == gameScene.GetSpawners().Count)
            {
                gameScene.LevelComplete();
            }
        }

        public virtual void OnPlayerDie()
        {
            gameScene.LevelFail();
        }
    }
}
