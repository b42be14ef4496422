using UnityEngine;

/// <summary>
/// The battle camera. It looks straight down (-y) with the top of the screen toward +z and its
/// near plane 37.1 units above the plane the craft flies in (y 38), where the game maps screen
/// points (LogicGame.GetPostionByScreenXY). In combat it scrolls forward with the world.
/// </summary>
public class CameraMgr
{
    #region 单例

    private static volatile CameraMgr mInstance = null;
    private static readonly object mSyncRoot = new System.Object();

    public static CameraMgr instance
    {
        get
        {
            if (mInstance == null)
            {
                lock (mSyncRoot)
                {
                    if (mInstance == null)
                    {
                        mInstance = new CameraMgr();
                    }
                }
            }
            return mInstance;
        }
    }

    #endregion

    #region 常量

    private const string CAMERA_PREFAB_PATH = "BearFlyBattle/Camera/MainCamera";

    /// <summary>
    /// Height of the plane the craft flies in; the craft's take-off dive ends there.
    /// </summary>
    private const float FLY_PLANE_Y = 38f;

    /// <summary>
    /// Screen points are mapped onto the plane this far below the near plane.
    /// </summary>
    private const float FLY_PLANE_DEPTH = 37.1f;

    private const float NEAR_CLIP = 0.3f;

    /// <summary>
    /// Vertical field of view: on a 9:16 screen the fly plane shows about 24 by 43 units.
    /// </summary>
    private const float FIELD_OF_VIEW = 60f;

    /// <summary>
    /// The world scrolls forward at this speed in combat (the screen edges and every object
    /// drift with it).
    /// </summary>
    private const float SCROLL_SPEED = 3f;

    #endregion

    #region 私有数据

    private GameObject mCameraGO;
    private Camera mMainCamera;
    private Transform mMainCameraTrans;
    private bool mIsInit;

    /// <summary>
    /// The camera's position without shake; the game moves it directly during take-off.
    /// </summary>
    private Vector3 mCameraPosition;

    private float mShakeTime;
    private float mShakeRange;

    #endregion

    #region 公有属性

    public Camera pMainCamera
    {
        get { return mMainCamera; }
    }

    public Transform pMainCameraTrans
    {
        get { return mMainCameraTrans; }
    }

    /// <summary>
    /// False makes the next DoInit put the camera back to its start pose.
    /// </summary>
    public bool pIsInit
    {
        get { return mIsInit; }
        set { mIsInit = value; }
    }

    public Vector3 pCameraPosition
    {
        get { return mCameraPosition; }
        set { mCameraPosition = value; }
    }

    #endregion

    #region 生命周期

    /// <summary>
    /// Creates the camera from its prefab unless it is already there. A new camera is not
    /// initialised yet.
    /// </summary>
    public void LoadCamera()
    {
        if (mCameraGO == null)
        {
            mCameraGO = Object.Instantiate(Resources.Load(CAMERA_PREFAB_PATH)) as GameObject;
            mMainCamera = mCameraGO.GetComponent<Camera>();
            mMainCameraTrans = mCameraGO.transform;
            mIsInit = false;
        }
    }

    /// <summary>
    /// Puts an uninitialised camera at its start pose: above the origin, looking down.
    /// </summary>
    public void DoInit()
    {
        if (mIsInit)
        {
            return;
        }

        mMainCamera.fieldOfView = FIELD_OF_VIEW;
        mMainCamera.nearClipPlane = NEAR_CLIP;
        mCameraPosition = new Vector3(0f, FLY_PLANE_Y + FLY_PLANE_DEPTH + NEAR_CLIP, 0f);
        mMainCameraTrans.position = mCameraPosition;
        // Pitching 90 degrees turns forward to -y and up to +z.
        mMainCameraTrans.rotation = Quaternion.Euler(90f, 0f, 0f);
        mShakeTime = 0f;
        mIsInit = true;
    }

    /// <summary>
    /// Scrolls the camera forward with the world, offset at random while a shake lasts.
    /// </summary>
    public void UpdateCamera(float deltaTime)
    {
        mCameraPosition += Vector3.forward * deltaTime * SCROLL_SPEED;

        if (mShakeTime > 0f)
        {
            mShakeTime -= deltaTime;
            if (mShakeTime > 0f)
            {
                Vector3 offset = new Vector3(Random.Range(-mShakeRange, mShakeRange), 0f, Random.Range(-mShakeRange, mShakeRange));
                mMainCameraTrans.position = mCameraPosition + offset;
                return;
            }
        }
        mMainCameraTrans.position = mCameraPosition;
    }

    #endregion

    #region 震屏

    /// <summary>
    /// Shakes the camera for the given seconds by up to range units across the screen; a shake
    /// already running is replaced.
    /// </summary>
    public void ShakeCamera(float time, float range)
    {
        mShakeTime = time;
        mShakeRange = range;
    }

    #endregion
}
