/*
 * Chains background mountains. Once a mountain's left edge enters the view it clones itself once,
 * 10 to 15 units past its own right edge, at a y of -9 ± 2. It destroys itself when it is fully
 * left of the view.
 */
using UnityEngine;

public class Mountain : MonoBehaviour {

    private float groundInitY;
    private bool tiggerGen;
    private Vector3 halfSize;

	// Use this for initialization
	void Start () {
        halfSize = transform.gameObject.GetComponent<Renderer>().bounds.extents;
        groundInitY = -9f;
	}
	
	// Update is called once per frame
	void Update () {
        float rightPoint = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x;
        float leftPoint = Camera.main.ScreenToWorldPoint(Vector3.zero).x;
        if (!tiggerGen) {
            if (transform.position.x - halfSize.x < rightPoint) {
                tiggerGen = true;
                genMountain();
            }
        }
        if (transform.position.x + halfSize.x < leftPoint) {//destroy ground
            Destroy(this.gameObject);
        }
	}

    private void genMountain() {
        GameObject ground = GameObject.Instantiate(gameObject, transform.position, Quaternion.identity);
        ground.name = gameObject.name;
        float gap = UnityEngine.Random.Range(10f, 15f);
        Vector3 pos = transform.position;
        // Only this mountain's half width is added, so the gap runs from its right edge to the
        // clone's centre.
        pos.x += halfSize.x + gap;
        pos.y = groundInitY + UnityEngine.Random.Range(-1f, 1f) * 2;
        ground.transform.position = pos;
    }
}
