using UnityEngine;

public class SpareTire : MonoBehaviour
{
    public Object score200;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    //Start Trigger if Statements here.
    private void OnTriggerEnter2D(Collider2D other)
    {
        //Checks for collisions with a car that is missing a tire.
        if (other.gameObject.tag == "No Tire")
        {
            Instantiate(score200, new Vector3(other.transform.position.x, other.transform.position.y + 1.5f, other.transform.position.z), other.transform.rotation);
            UI.score += 200;
            Destroy(GetComponent<Drag>());
            Randomizer.randomizer.RearrangeTools();
            gameObject.AddComponent(typeof(Drag));
            // Marking the car "Fixed" lets CarController swap in the fixed sprite, as long as its
            // smoke Animator is off.
            other.gameObject.tag = "Fixed";

        }
        else
        {
            UI.gameOver = true;
            StartCoroutine(UI.RestartTimer());
        }
    }

    //End Trigger IF Statement here
}
