using UnityEngine;

public class Drag : MonoBehaviour
{
    // Position Storage Variables
    float posX;
    float posY;
    public Vector3 spawnPos;
    public bool isHeld;
    public static Drag drag;
    
    // Used to make sure we use the right instances of this.
    private void Awake()
    {
        // Each tool overwrites this static in Awake, so it ends up holding whichever instance woke
        // last, not any particular one.
        drag = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        spawnPos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        //Makes tools appear after title screen is exited.
        if (UI.gameHasStarted)
        {
            GetComponent<SpriteRenderer>().enabled = true;
            //if clicked is true, object is not game over, the object will follow the mouse
            if (!UI.gameOver && isHeld)
            {
                //semi-complex code that tells object to follow mouse. First we translate the mouse to the screen. Click location - object x and y are stored.
                // Followed by getting Input of the mouse x and y locations. Store Vector3 obj's x and y local positions = mouseInput relative to click location. Z is kept 0.
                // We use this to convert the mouse's coordinates to Vector3, then finally into our scene.
                Vector3 dist = Input.mousePosition;
                dist = Camera.main.ScreenToWorldPoint(dist);
                // The grab offset from OnMouseDown is subtracted, so the tool keeps its place
                // relative to the cursor instead of snapping its centre to it. Z is forced to 0 so
                // the tool stays in the 2D plane.
                gameObject.transform.localPosition = new Vector3(dist.x - posX, dist.y - posY, 0);

                
            }
        }
        // When title screen is up, we make the tools invisible.
        else
        {
            GetComponent<SpriteRenderer>().enabled = false;
        }
    }

    //Upon clicking the object, stores original position and deducts difference of the object's position and the location of the mouse.
    //Sets isHeld to true to allow our Update() to move object around
    private void OnMouseDown()
    {
        if (UI.gameHasStarted && !UI.gameOver)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // The return point is re-read at each grab, so a tool that was moved by
                // RearrangeTools snaps back to its new slot.
                spawnPos = transform.position;
                Vector3 dist = Input.mousePosition;
                dist = Camera.main.ScreenToWorldPoint(dist);
                // The offset is measured against localPosition while the return uses world
                // position, so both match only if the tool has no parent offset.
                posX = dist.x - transform.localPosition.x;
                posY = dist.y - transform.localPosition.y;
                isHeld = true;
            }
        }
    }

    //Let's us respawn Tools
    private void OnMouseUp()
    {
        ResetTools();
    }

    public void ResetTools()
    {
            // After game over nothing is reset, so a held tool stays where it was dropped until
            // the scene reloads.
            if (UI.gameHasStarted && !UI.gameOver)
            {
                gameObject.transform.position = spawnPos;

                isHeld = false;
            }
    }

}
