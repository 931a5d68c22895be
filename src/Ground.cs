/*
 * Controls one platform. It can swing along x or y on a sine wave, gain a Rigidbody2D some seconds
 * after the player lands on it, or sink once the player passes its left edge until DIE is
 * published. In endless mode each platform spawns one successor when its left edge enters the
 * view, and destroys itself once it is fully left of the view. genGround sizes and places that
 * successor at random and adds obstacles with a chance that grows with the static groundGenNum,
 * which Controller resets when an endless run ends.
 */
using UnityEngine;
using System;

public class Ground : MonoBehaviour {

    public bool fall;
    public float fallDelay = 3f;

    public bool moveH;
    public float moveHSpeed = 1f;
    public float moveHRange = 4f;

    public bool moveY;
    public float moveYSpeed = 1f;
    public float moveYRange = 4f;

    public bool autoFall;
    public float autoFallSpeed;

    private GameObject man;
    private bool autoFalled;
    private bool autoFallStop;

    private Vector3 pos;
    private float initX;
    private float initY;
    private float timeX;
    private float timeY;

    private float groundInitY;
    private bool tiggerGen;
    private Vector3 halfSize;
    private Vector3 halfSize_obstacle;
    private Vector3 halfSize_obstacle_up;
    private GameObject obstacle;
    private GameObject obstacle_up;
    /// <summary>
    /// Static and shared by every platform, so the count and the obstacle chance keep rising
    /// through a run until Controller resets it.
    /// </summary>
    public static int groundGenNum = 1;

    /// <summary>
    /// Cap, in percent, for the chance used in genGround.
    /// </summary>
    private const int obstacleChanceMax = 75;

    void Awake() {
        if (autoFall) {
            man = GameObject.Find("man");
        }
        EventService.Instance.GetEvent<MessageImp.DIE>().Subscribe(fail);
    }

    void OnDestroy() {
        EventService.Instance.GetEvent<MessageImp.DIE>().Unsubscribe(fail);
    }

	// Use this for initialization
	void Start () {
        halfSize = transform.gameObject.GetComponent<Renderer>().bounds.extents;
        if (GameMode.mode == GameMode.MODE_ENDLESS) {//endless mode
            // This centre lies half the platform's height plus a quarter of
            // Util.getScreenSizeInWorld().y below y 0. Every successor's height is randomized
            // upward from it.
            groundInitY = ( -halfSize.y - ( Util.getScreenSizeInWorld() / 4 ).y );
            obstacle = Resources.Load<GameObject>("Prefabs/obstacle");
            obstacle_up = Resources.Load<GameObject>("Prefabs/obstacle_up_new");
            halfSize_obstacle = obstacle.GetComponent<Renderer>().bounds.extents;
            halfSize_obstacle_up = obstacle_up.GetComponent<Renderer>().bounds.extents;
        }

        initX = transform.position.x;
        initY = transform.position.y;
	}

    void Update() {
        if (GameMode.mode == GameMode.MODE_ENDLESS) {//gen ground
            float rightPoint = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x;
            float leftPoint = Camera.main.ScreenToWorldPoint(Vector3.zero).x;
            // tiggerGen makes each platform spawn at most one successor.
            if (!tiggerGen) {
                if (transform.position.x - halfSize.x < rightPoint) {
                    tiggerGen = true;
                    genGround();
                }
            }
            if (transform.position.x + halfSize.x < leftPoint) {//destroy ground
                Destroy(this.gameObject);
            }
        }
    }
	
	// Update is called once per frame
	void FixedUpdate () {
	    if(moveH) {
            pos = transform.position;
            timeX += Time.deltaTime;
            // The amplitude is (range - width)/2, which keeps the platform's edges inside
            // moveHRange. A range of 4 and a half width of 0.5 swing the centre ±1.5, so the edges
            // reach ±2.
            pos.x = initX + Mathf.Sin(timeX * moveHSpeed) * (moveHRange - halfSize.x * 2) / 2;
            transform.position = pos;
        }

        if (moveY) {
            pos = transform.position;
            timeY += Time.deltaTime;
            pos.y = initY + Mathf.Sin(timeY * moveYSpeed) * (moveYRange - halfSize.y * 2) / 2;
            transform.position = pos;
        }

        if (autoFall) {
            // autoFalled is never cleared, so the platform keeps sinking until fail sets
            // autoFallStop.
            if (man.transform.position.x > transform.position.x - halfSize.x && !autoFalled) {
                autoFalled = true;
            }
        }

        if (autoFalled && !autoFallStop) {
            pos = transform.position;
            pos.y -= autoFallSpeed * Time.deltaTime;
            transform.position = pos;
        }
	}

    void OnCollisionEnter2D(Collision2D collision) {
        if (collision.gameObject.tag == Constants.Tag.TAG_PLAYER && fall) {
            // falldown is called by name after fallDelay seconds, and only a player touching a
            // platform with fall set schedules it.
            Invoke("falldown", fallDelay);
        }
    }

    void fail() {
        if (autoFalled) {
            autoFallStop = true;
        }
    }

    void falldown() {
        gameObject.AddComponent<Rigidbody2D>();
    }
    //for endless
    public void genGround() {
        GameObject ground = GameObject.Instantiate(gameObject, transform.position, Quaternion.identity);
        ground.name = gameObject.name;
        // Scale is reset to 1 so the measured width is the unscaled one. The x scale then becomes
        // target/unscaled, for example 10/2 = 5, with a y scale of 2.
        ground.transform.localScale = new Vector3(1, 1, 1);
        float width_ground = ground.GetComponent<Renderer>().bounds.extents.x * 2;//defualt scale is 1
        float width = UnityEngine.Random.Range(Constants.Value.GROUND_WIDTH[0], Constants.Value.GROUND_WIDTH[1]);
        ground.transform.localScale = new Vector3(width / width_ground, 2, 1);
        float gap = UnityEngine.Random.Range(Constants.Value.GROUND_GAP[0], Constants.Value.GROUND_GAP[1]);
        Vector3 pos = transform.position;
        // The new centre is this centre + this half width + gap + the new half width, so gap is
        // the empty space between their edges.
        pos.x += halfSize.x + gap + width / 2;
        // y is picked in [groundInitY, groundInitY + GROUND_RANDG_Y].
        pos.y = groundInitY + UnityEngine.Random.Range(0, 1f) * Constants.Value.GROUND_RANDG_Y;
        ground.transform.position = pos;


        groundGenNum++;
        //gen obstacle_up
        int chance = groundGenNum * 2;
        // The chance is in percent, two per generated platform and capped at 75. The 20th platform
        // gives 40, and from the 38th on the chance stays at 75.
        if (chance >= obstacleChanceMax) {
            chance = obstacleChanceMax;
        }
        bool genedObstacleUp = false;
        // The roll is an integer from 0 to 100, so the check passes about chance percent of the
        // time.
        bool obstacleGenTrigger = chance > (int)(UnityEngine.Random.Range(0, 1f) * 100);
        // Wide platforms get a pair of overhead obstacles side by side and medium ones get a
        // single one, each 3.5 units above the top surface.
        if (width > 13 && obstacleGenTrigger) {
            genedObstacleUp = true;
            float pointX = ground.transform.position.x;
            float pointY = ground.transform.position.y + ground.GetComponent<Renderer>().bounds.extents.y + 3.5f + halfSize_obstacle_up.y;
            Vector3 pos_up_left = new Vector3(pointX - halfSize_obstacle_up.x, pointY, 0);
            Instantiate(obstacle_up, pos_up_left, Quaternion.identity);
            Vector3 pos_up_right = new Vector3(pointX + halfSize_obstacle_up.x, pointY, 0);
            Instantiate(obstacle_up, pos_up_right, Quaternion.identity);
        } else if (width > 8 && obstacleGenTrigger) {
            genedObstacleUp = true;
            float pointX = ground.transform.position.x;
            float pointY = ground.transform.position.y + ground.GetComponent<Renderer>().bounds.extents.y + 3.5f + halfSize_obstacle_up.y;
            Vector3 pos_up = new Vector3(pointX, pointY, 0);
            Instantiate(obstacle_up, pos_up, Quaternion.identity);
        }

        //gen obstacle
        bool genObstacleChance = (chance * 2) > (int)(UnityEngine.Random.Range(0, 1f) * 100);
        // This uses double the chance and only runs if no overhead obstacle was placed. The first
        // obstacle sits on the surface, or at y 7 half the time. An optional second one goes on
        // the surface when the first is at y 7, and at y 10 otherwise.
        if (!genedObstacleUp && genObstacleChance) {
            float pointX = UnityEngine.Random.Range(ground.transform.position.x - width / 2, ground.transform.position.x + width / 2);
            float pointY = ground.transform.position.y + ground.GetComponent<Renderer>().bounds.extents.y + halfSize_obstacle.y;
            bool firstGenTop = false;
            if (UnityEngine.Random.Range(0, 1f) > 0.5f) {//gen top
                pointY = 7f;
                firstGenTop = true;
            }
            Vector3 pos_obstacle = new Vector3(pointX, pointY, 0);
            Instantiate(obstacle, pos_obstacle, Quaternion.identity);
            //more obstacle
            if (UnityEngine.Random.Range(0, 1f) > 0.5f) {
                float pointX2 = UnityEngine.Random.Range(ground.transform.position.x - width / 2, ground.transform.position.x + width / 2);
                float pointY2 = ground.transform.position.y + ground.GetComponent<Renderer>().bounds.extents.y + halfSize_obstacle.y;
                if (!firstGenTop) {
                    pointY2 = 10f;
                }
                Vector3 pos_obstacle2 = new Vector3(pointX2, pointY2, 0);
                Instantiate(obstacle, pos_obstacle2, Quaternion.identity);
            }
        }

        //gen obstacle_up
        if (gap <= 4f && chance > (int)(UnityEngine.Random.Range(0, 1f) * 100)) {
            // Over gaps of 4 or less, an overhead obstacle goes midway between the two centres.
            // Its bottom sits at gap + 2, but never lower than 3 above the new platform's top.
            float pointY = gap + 2f;//define point Y
            float max_y = ground.transform.position.y + ground.GetComponent<Renderer>().bounds.extents.y;
            if (pointY < max_y + 3f) {
                pointY = max_y + 3f;
            }
            pointY += halfSize_obstacle_up.y;
            float pointX = (transform.position.x + ground.transform.position.x) / 2;
            Vector3 pos_obstacle_up = new Vector3(pointX, pointY, 0);
            Instantiate(obstacle_up, pos_obstacle_up, Quaternion.identity);
        }


        //gen fall
        bool genFallChance = (chance * 2) > (int)(UnityEngine.Random.Range(0, 1f) * 100);
        if (genFallChance) {
            Ground groundScript = ground.GetComponent<Ground>();
            groundScript.fall = true;
            // The clone may fall after twice its x scale in seconds, so a scale of 5 gives 10.
            groundScript.fallDelay = ground.transform.localScale.x * 2;
        }
    }
}
