/*
 * Publishes the most recently awakened instance through GetInstance. At Start it hides the
 * TextManager on its own object, tells the main camera to run MoveToNear, sets the game state to
 * play and initialises the fighting-field controller.
 */
using UnityEngine;

public class PreviewManager : MonoBehaviour
{
    static PreviewManager _instance;
    float mface_tiemout;
    public enum STEP
    {
        NONE = -1,
        NEXT,
        WAIT_INPUT,
        START,

        WAIT_EVENT,
        FLEE,
        IDLE,
        MOVE_TO_LEFT,
        NUM,
    }
    STEP _curStep = STEP.NONE;

    STEP _targetStep = STEP.NONE;

    private enum STEP_STATE
    {
        WAIT_INPUT = 0,
        AUTO_NEXT,
        WAIT_EVENT,
        STATE_FLEE,
        CAMERA_MOVE_RIGHT,
        CAMERA_MOVE_FARTHEST,
        CAMERA_MOVE_LEFT
    }

    int _curTalkId = 1;

    float MIN_TIME_WAIT_INPUT = 2.5f;

    public static PreviewManager GetInstance()
    {
        return _instance;
    }

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        GetComponent<TextManager>().hide();
        // SendMessage calls MoveToNear on every component of the main camera's object and logs an
        // error if none has that method.
        Camera.main.SendMessage("MoveToNear");

        _curTalkId = 1;
        ManagerGameState.Instance.State = GameState.GS_Game_Play;
        // The preview's controller; UIPreviewEnd releases index 4 when the preview ends.
        ManagerController.Instance.InitCTR((int)ManagerController.CtrIndex.CtrIndex_FightingField);
    }

    private void ReadFinish()
    {
    }
    /// <summary>
    /// 预览主菜单用,获得当前步骤
    /// </summary>
    public STEP curStep
    {
        get
        {
            return _curStep;
        }
    }

    public STEP targetStep
    {
        set
        {
            _targetStep = value;
        }
    }

    void Update()
    {

    }
}
