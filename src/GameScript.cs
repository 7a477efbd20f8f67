/*
 * Unity entry component: on Start it initialises the GameApp singleton and builds the scene, then
 * on every frame it passes the elapsed time to GameApp.Loop.
 */
using UnityEngine;
using LitJson;
using DG.Tweening;
using Zombie3D;




public class GameScript : MonoBehaviour
{
 
    //游戏逻辑帧率控制
    protected float lastUpdateTime;
    protected float deltaTime;

    // Use this for initialization
    void Start()
    { 
        print("start");
        GameApp.GetInstance().Init();
        GameApp.GetInstance().CreateScene();

        lastUpdateTime = Time.time;
        
    }

    void Update()
    {
        deltaTime += Time.deltaTime;
        GameApp.GetInstance().Loop(deltaTime);
        // Resetting right after use means each Loop call receives only this frame's
        // Time.deltaTime.
        deltaTime = 0;
    }
}
