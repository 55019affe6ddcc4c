/*
 * Holds a group of child GameObj objects idle until the view reaches them, then releases them into
 * play and removes itself. On its second FixedUpdate it adds a gravity-free rigidbody and a
 * trigger collider, and collects its children. After that it activates once the camera and a
 * player are close and its camBound is current. It then schedules the release for when few enemies
 * remain or time runs out. The static blockWaveFrame, shared by every Wave, keeps activations
 * apart.
 */
using UnityEngine;

public class Wave : MonoBehaviour
{

    public CameraBound camBound;
    public bool isPlatformer;
    public GameObj[] list;
    
    /// <summary>
    /// No wave can activate until Common.FrameCount() passes this value.
    /// </summary>
    public static int blockWaveFrame;
    /// <summary>
    /// Counts FixedUpdate steps since activation.
    /// </summary>
    private int stateFrame;
    /// <summary>
    /// Zero means the release has not been scheduled yet.
    /// </summary>
    private int endFrame;
    private int startFrame;
    private bool isActive;

    /// <summary>
    /// Compared as stateFrame &gt; waitTime * 60, so the default 120 allows 7200 steps before the
    /// release is forced.
    /// </summary>
    public float waitTime = 120; //max wait time
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void FixedUpdate()
    {
        startFrame++;
        // Setup runs on the second step only, and the wave does nothing else until it has run.
        if (startFrame == 2)
        {
            Rigidbody rigidbody = gameObject.AddComponent<Rigidbody>();
            rigidbody.useGravity = false;
            rigidbody.freezeRotation = true;
            BoxCollider collider = gameObject.AddComponent<BoxCollider>();
            collider.isTrigger = true;

            list = transform.GetComponentsInChildren<GameObj>();
            for (int i = 0; i < list.Length; i++)
            {
                list[i].wave = this;
                list[i].endFrame = Common.FrameCount() + 9999999;
            }
        }
        if (startFrame <= 2)
            return;

        Vector3 pos = MyCamera.getInstance().transform.position;
        // For example, a platformer wave on map 1 uses yHeight 3 and zHeight 1, while a
        // non-platformer uses 7 and 8.
        float yHeight = isPlatformer && GameUI.mapID == 1 ? 3 : 7;
        float zHeight = isPlatformer ? 1 : 8;
        float xWidth = 8;
        for (int i = 0; i < GameUI.playerList.Count; i++)
        {
            float posPlayerZ = pos.z;
            // On other maps all three ranges become 9999, so distance barely limits activation
            // there.
            if (GameUI.mapID != 1 && GameUI.mapID != 10 && GameUI.mapID != 30)
            {
                float fValue = 9999;
                zHeight = fValue;
                yHeight = fValue;
                xWidth = fValue;
            }
            GameObj playerObj = (GameObj)GameUI.playerList[i];
            if (playerObj)
            {
                // X and y are measured from the camera, with y shifted by camOffset, but z uses
                // the player's own z when that player exists.
                posPlayerZ = playerObj.pos.z;
            }

            if (Common.FrameCount() > blockWaveFrame && !isActive)
            {
                if (Mathf.Abs(pos.x - transform.position.x) < xWidth)
                {
                    if (Mathf.Abs((pos.y - MapManager.camOffset.y) - transform.position.y) < yHeight)
                    {
                        if (Mathf.Abs(posPlayerZ - transform.position.z) < zHeight)
                        {
                            if (camBound == CameraBound.current)
                            {
                                isActive = true;
                                // Activation blocks other waves for 120 frames, or only 2 in
                                // non-mob missions.
                                blockWaveFrame = Common.FrameCount() + 120;
                                if (!GameUI.currentMission.isMob)
                                    blockWaveFrame = Common.FrameCount() + 2;
                            }
                        }
                    }
                }
            }
        }
        if (!isActive)
            return;
        stateFrame++;

        if (Common.FrameCount() > blockWaveFrame)
        {
            // When two or fewer enemies remain, or on timeout, the release is set once: 120 frames
            // ahead, or 2 if no enemies remain.
            if (MapManager.activeEnemyCount <= 2 || stateFrame > waitTime * 60)
            {
                if (endFrame == 0)
                {
                    endFrame = Common.FrameCount() + 120;
                    if (MapManager.activeEnemyCount == 0)
                    {
                        endFrame = Common.FrameCount() + 2;
                    }
                }
            }
        }

        if (Common.FrameCount() > blockWaveFrame && endFrame > 0 && Common.FrameCount() > endFrame)
        {
            for (int i = 0; i < list.Length; i++)
            {
                if (list[i] != null)
                {
                    // Each remaining child takes its introState when positive, else its
                    // defaultState.
                    if (list[i].introState > 0)
                    {
                        list[i].setState(list[i].introState);
                        list[i].sendAction();
                    }
                    else
                    {
                        list[i].setState(list[i].defaultState);
                        list[i].sendAction();
                    }
                    // Reparented before Destroy so the children outlive the wave object.
                    list[i].transform.parent = transform.parent;
                    list[i].isIdle = false;
                }
            }
            Destroy(gameObject);
        }
    }
}
