/*
 * Holds an obstacle still, with no gravity, until its x is less than 4 beyond the player's, where
 * the player is found by the name man. Entering the camera's trigger turns gravity on and starts
 * it sliding left at moveSpeed. Touching the player freezes it, and leaving the camera's trigger
 * destroys it 3 seconds later.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour {
    private bool stopMove;
    private Rigidbody2D rb;
    private GameObject man;
    private bool actived;//to start move
    public float moveSpeed = 1.0f;

	// Use this for initialization
	void Awake () {
        rb = GetComponent<Rigidbody2D>();
        rb.gravityScale = 0;
        stopMove = true;
        man = GameObject.Find("man");
	}

    void Start() {
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    void FixedUpdate() {
        if (!actived) {//obstate man test, close gravity before actived
            if (transform.position.x - man.transform.position.x < 4) {
                actived = true;
                rb.gravityScale = 1;
            }
        }
        // Only the x velocity is driven, so gravity still acts on y.
        if (!stopMove) {
            rb.velocity = new Vector2(-moveSpeed, rb.velocity.y);
        }
    }

    void OnCollisionEnter2D(Collision2D collision) {
        if (collision.gameObject.tag == Constants.Tag.TAG_PLAYER) {
            stopMove = true;
            rb.velocity = Vector2.zero;
            rb.gravityScale = 0;
        }
    }

    void OnTriggerEnter2D(Collider2D collision) {
        if(collision.gameObject.tag == Constants.Tag.TAG_MAIN_CAMERA) {
            rb.gravityScale = 1;
            stopMove = false;
        }
    }

    void OnTriggerExit2D(Collider2D collision) {
        if (collision.gameObject.tag == Constants.Tag.TAG_MAIN_CAMERA) {
            Destroy(gameObject, 3);
        }
    }
}
