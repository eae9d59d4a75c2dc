/*
 * Moves its object in world space by Speed (world units per second) every frame while IsCanMoving
 * is set: enemy bullets fly with it, and a launcher barrel carries the hero with it.
 */
using UnityEngine;

public class ObjectMove : MonoBehaviour
{
    public Vector2 Speed;               // 移动速度
    public bool IsCanMoving = true;     // 是否移动

    void Update()
    {
        if (!IsCanMoving || ISingleton<GameDataManager>.Instance().IsPauseGame)
            return;
        transform.position += new Vector3(Speed.x * Time.deltaTime, Speed.y * Time.deltaTime, 0f);
    }
}
