/*
 * Lucky-box pickup. Each frame it sends its position, taken relative to the player, to the radar;
 * when an object named "Player" enters its trigger, it gives that buff to the player and destroys
 * itself.
 */
using UnityEngine;
using Zombie3D;

public class LuckyBox : MonoBehaviour
{
    public BuffType bType;

    protected Player player;
    void Awake()
    {
        player = GameApp.GetInstance().GetGameScene().GetPlayer();
    }
    void Update()
    {
        Vector3 pos = player.GetTransform().InverseTransformPoint(this.transform.position);
        GameApp.GetInstance().GetGameScene().AddShowBoxInRadar(new Vector2(pos.x,pos.z));
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "Player")
        {
            GameApp.GetInstance().GetGameScene().GetPlayer().SetBuff(bType);
            Destroy(this.gameObject);
        }
    }
}
