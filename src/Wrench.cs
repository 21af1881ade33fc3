using UnityEngine;

public class Wrench : MonoBehaviour
{
    public Object score100;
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
        //Checks for Collisions with A Flat Tire Object.
        if (other.gameObject.tag == "Flat Tire")
        {
            Instantiate(score100, new Vector3(other.transform.position.x, other.transform.position.y + 1.5f, other.transform.position.z), other.transform.rotation);
            UI.score += 100;
            // Gravity is switched on and the collider turned off so the flat tire falls away
            // without triggering any more tools.
            other.GetComponent<Rigidbody2D>().gravityScale = 1;
            other.GetComponent<BoxCollider2D>().enabled = false;
            Destroy(GetComponent<Drag>());
            Randomizer.randomizer.RearrangeTools();
            gameObject.AddComponent(typeof(Drag));
            // The dropped flat tire object is retagged, not the car.
            other.gameObject.tag = "No Tire";
            
        }

        else if (other.gameObject.tag == "Tire")
        {
            // Touching the car body itself counts as removing the tire, which marks the car ready
            // for a spare without scoring.
            other.gameObject.tag = "No Tire";

        }

        else
        {
            UI.gameOver = true;
            StartCoroutine(UI.RestartTimer());
        }
    }

    //End Trigger IF Statement here
}
