/*
 * The edges of a level (or bonus room), on an object in its prefab. The four limits are given
 * relative to this object's position, because the prefab is placed by code (a bonus room far from
 * the level); Start turns them into world values and registers them in GameControl.LevelBoundsDict
 * under the scene being played, then sends EN_UPDATE_LEVELLIMIT so PlayerBounds reads them: from
 * then on falling below BottomLimit costs a life. The camera keeps inside them too.
 */
using UnityEngine;

public class LevelLimits : MonoBehaviour
{
    public float LeftLimit;         // 左边界
    public float RightLimit;        // 右边界
    public float TopLimit;          // 上边界
    public float BottomLimit;       // 下边界

    private GameControl _control;
    private int _sceneID;

    void Start()
    {
        Vector3 origin = transform.position;
        LeftLimit += origin.x;
        RightLimit += origin.x;
        TopLimit += origin.y;
        BottomLimit += origin.y;

        GameControl control = ISingleton<GameControl>.Instance();
        if (control.SceneData == null)
            return;
        _sceneID = control.SceneData.id;
        control.LevelBoundsDict[_sceneID] = this;
        _control = control;
        Messenger.Broadcast(SystemEventType.EN_UPDATE_LEVELLIMIT);
    }

    void OnDestroy()
    {
        // The GameControl it registered with, not Instance(): that would build a new one after
        // the game ended.
        if (_control == null)
            return;
        LevelLimits current;
        if (_control.LevelBoundsDict.TryGetValue(_sceneID, out current) && current == this)
        {
            _control.LevelBoundsDict.Remove(_sceneID);
        }
    }
}
