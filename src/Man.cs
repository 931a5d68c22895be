/*
 * Moves the player from microphone volume received through MICRO_INPUT. Below Run_threshold it
 * comes to a stand, between the two thresholds it runs, and at Jump_threshold or above it jumps
 * once with force that grows with the excess. While the voice stays loud during a jump, gravity
 * stays lighter. A slider lowers both thresholds and stores its value for each mode. On a moving
 * platform the player is parented to it. Hitting an obstacle publishes DIE, reaching the goal
 * publishes SUCCESS, and dropping out of the camera's trigger publishes STOP_FALLOW and then FAIL.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class Man : MonoBehaviour {
    public Slider slider;

    private const int Run_threshold_init = 15;
    private const int Run_threshold_range = 13;
    /// <summary>
    /// Not const, because Awake replaces both values with the ones from LanguageInfo.
    /// </summary>
    private static int Jump_threshold_init = 90;
    private static int Jump_threshold_range = 20;

    private const float man_speed = 3f;
    private const float man_speed_endless = 6f;

    private Animator animator;
    private Rigidbody2D rb;
    private Status status;

    private GameObject ground;
    private Rect groundRect;
    private Vector2 halfSize;
    private bool failed;

    private int Jump_threshold = 80;
    private int Run_threshold = 10;

    /// <summary>
    /// Order matters: onMicroInput only allows a jump from states below JUMP, and the integer value
    /// is fed to the animator's status parameter.
    /// </summary>
    private enum Status {
        STAND, //0
        RUN,
        JUMP,
        DIE,
        SUCCESS
    }

    void Awake() {
        Jump_threshold_init = LanguageInfo.Jump_threshold_init;
        Jump_threshold_range = LanguageInfo.Jump_threshold_range;
        animator = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();

        halfSize = GetComponent<BoxCollider2D>().bounds.extents;
        EventService.Instance.GetEvent<MessageImp.MICRO_INPUT>().Subscribe(onMicroInput);
    }

    void OnDestroy() {
        EventService.Instance.GetEvent<MessageImp.MICRO_INPUT>().Unsubscribe(onMicroInput);
    }

	// Use this for initialization
	void Start () {
        //change senitive
        slider.value = GameMode.mode == GameMode.MODE_LEVEL ? Data.getSensitive() : Data.getSensitiveEndless();
        // Higher sensitivity lowers both thresholds. With a jump init of 90, a range of 20 and a
        // slider of 0.5, Jump_threshold is 80 and Run_threshold is 15 - 6 = 9.
        Jump_threshold = Jump_threshold_init - (int)( Jump_threshold_range * slider.value );
        Run_threshold = Run_threshold_init - (int)( Run_threshold_range * slider.value );
	}
	
	// Update is called once per frame
	void Update () {
    }

    void onMicroInput(int volume) {
        // Input is ignored after death or success.
        if (status == Status.DIE || status == Status.SUCCESS) {
            return;
        }
        if(volume < Run_threshold) {
            rb.gravityScale = 1;
            //停止跳跃 按下停止动画(跳跃置空后才判断isground)下次 起跳前需要停下
            if (rb.velocity.x == 0 && isGround()) {
                status = Status.STAND;
                animator.SetInteger("status", ( int )status);
            }
        } else if(volume >= Run_threshold && volume < Jump_threshold) {
            rb.gravityScale = 1;
            rb.velocity = new Vector2((GameMode.mode == GameMode.MODE_LEVEL ? man_speed : man_speed_endless), rb.velocity.y);
            //设置跑步
            if(status == Status.STAND || (status == Status.JUMP && isGround() && rb.velocity.y <= 0)) {
                // Running starts from a stand, or on landing, which means on the ground and no
                // longer rising.
                status = Status.RUN;
                animator.SetInteger("status",(int)status);
            }
        } else {
            rb.velocity = new Vector2((GameMode.mode == GameMode.MODE_LEVEL ? man_speed : man_speed_endless), rb.velocity.y);
            //判断是否起跳 时长多少给多大力
            if (status < Status.JUMP) {
                rb.gravityScale = 1;
                float jumpSpeed = ( GameMode.mode == GameMode.MODE_LEVEL ? 600 : 800 );
                // The force is the share of the range above the threshold. A Jump_threshold of 80
                // and a volume of 90 give 10/20 × 600 = 300 in level mode.
                rb.AddForce(new Vector2(0, ( volume - Jump_threshold ) / ( float )( 100 - Jump_threshold ) * jumpSpeed));
                status = Status.JUMP;
                animator.SetInteger("status", ( int )status);
                SoundManager.instance.playJump();
            } else if (status == Status.JUMP) {
                // Staying loud during a jump lowers gravity to 0.3 so the player floats, and any
                // quieter input restores it to 1.
                rb.gravityScale = 0.3f;
            }
        }
    }

    void FixedUpdate() {
        // The player is parented only while standing on a moving platform, so it rides along. In
        // every other case the parent is cleared.
        if(ground != null) {
            if (ground.GetComponent<Ground>().moveH || ground.GetComponent<Ground>().moveY) {
                setGroundRect();
                if (isGround()) {
                    transform.parent = ground.transform;
                } else {
                    transform.parent = null;
                }
            } else {
                transform.parent = null;
            }
        } else {
            transform.parent = null;
        }
    }
    
    void OnCollisionEnter2D(Collision2D collision) {  
        if(collision.gameObject.tag == Constants.Tag.TAG_GROUND) {
            ground = collision.gameObject;
            setGroundRect();
        } else if (collision.gameObject.tag == Constants.Tag.TAG_OBSTACLE) {
            // An obstacle hit stops the player and publishes only DIE. FAIL is published only from
            // fail().
            rb.velocity = Vector2.zero;
            rb.gravityScale = 0;
            die();
            SoundManager.instance.playDead();
        } else if (collision.gameObject.tag == Constants.Tag.TAG_SUCCESS) {
            status = Status.SUCCESS;
            rb.velocity = Vector2.zero;
            rb.gravityScale = 0;
            animator.SetInteger("status",(int)status);
            //stop sound play success sound
            SoundManager.instance.playSuccess();
            EventService.Instance.GetEvent<MessageImp.SUCCESS>().Publish();
        }
    }

    void OnTriggerExit2D(Collider2D collision) {
        if (collision.gameObject.tag == Constants.Tag.TAG_MAIN_CAMERA && !failed) {
            // Only a downward exit counts, and the failed flag makes it happen once.
            if (rb.velocity.y < 0) {
                SoundManager.instance.playDead();
                fail();
            }
        }
    }

    void die() {//dying
        status = Status.DIE;
        animator.SetInteger("status", (int)status);
        EventService.Instance.GetEvent<MessageImp.DIE>().Publish();
    }

    void fail() {
        if (!failed) {
            failed = true;
            status = Status.DIE;
            animator.SetInteger("status", (int)status);

            EventService.Instance.GetEvent<MessageImp.STOP_FALLOW>().Publish();
            EventService.Instance.GetEvent<MessageImp.FAIL>().Publish();
        }
    }

    bool isGround() {
        // Horizontally, the platform's span is widened by the player's half width. Vertically, the
        // feet must be within 0.5 of the top: a top of 2, a half height of 0.5 and a y of 2.8 give
        // a difference of 0.3.
        if (transform.position.x >= groundRect.xMin - halfSize.x && transform.position.x <= groundRect.xMax + halfSize.x) {
            if (Mathf.Abs(transform.position.y - halfSize.y - groundRect.yMax) < 0.5f) {
                return true;
            }
        }
        return false;
    }

    public void sliderChange() {
        // The same formula as in Start, applied live whenever the slider moves.
        Jump_threshold = Jump_threshold_init - (int)(Jump_threshold_range * slider.value);
        Run_threshold = Run_threshold_init - (int)(Run_threshold_range * slider.value);
        if (GameMode.mode == GameMode.MODE_LEVEL) {
            Data.saveSensitive(slider.value);
        } else {
            Data.saveSensitiveEndless(slider.value);
        }
    }

    private void setGroundRect() {
        if (ground == null) {
            return;
        }
        Vector2 halfSizeGround = ground.GetComponent<Renderer>().bounds.extents;
        groundRect = Rect.zero;
        groundRect.xMin = ground.transform.position.x - halfSizeGround.x;
        groundRect.xMax = ground.transform.position.x + halfSizeGround.x;
        groundRect.yMin = ground.transform.position.y - halfSizeGround.y;
        groundRect.yMax = ground.transform.position.y + halfSizeGround.y;
    }
}
