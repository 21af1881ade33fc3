using UnityEngine;

public class CarController : MonoBehaviour
{
    private string[] states = { "Fire", "FlatLeft", "FlatRight", "Fixed" };
    private string state;
    private Animator smoke;
    public Sprite fixedCar;
    public Sprite noTireLeft;
    public Sprite noTireRight;
    public Object flatTireLeft;
    public Object flatTireRight;

    // Start is called before the first frame update
    void Start()
    {
        // The int Range excludes the max, so with four states the index is 0 to 2 and "Fixed" is
        // never picked at spawn.
        state = states[Random.Range(0, states.Length - 1)];

        smoke = gameObject.GetComponent<Animator>();

        if (state == "Fire")
        {
            smoke.enabled = true;
            // Tags drive the tool triggers: the extinguisher accepts only "Fire" and the wrench
            // accepts "Tire" or a "Flat Tire" object.
            gameObject.tag = "Fire";
        }
            

        if (state == "FlatLeft")
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = noTireLeft;
            // The separate flat tire object spawns at the car's position so the wrench can hit it
            // on its own, and rides along as the car's child.
            Instantiate(flatTireLeft, gameObject.transform.position, gameObject.transform.rotation, gameObject.transform);
            gameObject.tag = "Tire";
        }
            
        if (state == "FlatRight")
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = noTireRight;
            Instantiate(flatTireRight, gameObject.transform.position, gameObject.transform.rotation, gameObject.transform);
            gameObject.tag = "Tire";
        }

    }

    // Update is called once per frame
    void Update()
    {
        // Drive along the road at the spawners' shared speed.
        gameObject.transform.Translate(CarSpawner.speed * Time.deltaTime, 0, 0);

        // The fixed sprite only shows once the extinguisher has turned smoke off and set the tag;
        // a tire fix with the Animator left disabled also qualifies.
        if (!smoke.enabled && gameObject.tag == "Fixed")
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = fixedCar;
        }
            
    }
}
