using UnityEngine;

public class FloatUp : MonoBehaviour
{
    private float speed = 1.5f;

    // Start is called before the first frame update
    void Start()
    {
        //1.5 Seconds. Don't want them lasting.
        Destroy(this.gameObject, 1.5f);
    }

    void FixedUpdate()
    {
        //Pushes the object upwards, scaled by speed.
        GetComponent<Rigidbody2D>().AddForce(Vector2.up * speed);
    }
}
