/*
 * When the held extinguisher touches a car tagged "Fire", it spawns a score popup 1.5 units above,
 * adds 100 points, stops the smoke animator and retags the car "Fixed" so CarController swaps in
 * its repaired sprite; touching anything else ends the game.
 */
using UnityEngine;

public class FireExtinguisher : MonoBehaviour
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

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Fire")
        {
            Instantiate(score100, new Vector3(other.transform.position.x, other.transform.position.y +1.5f, other.transform.position.z), other.transform.rotation);
            UI.score += 100;
            other.GetComponent<Animator>().enabled = false;
            Destroy(GetComponent<Drag>());
            Randomizer.randomizer.RearrangeTools();
            // A fresh Drag starts with isHeld false, dropping the tool, and its Start records the
            // spot RearrangeTools just moved it to as spawnPos.
            gameObject.AddComponent(typeof(Drag));
            other.gameObject.tag = "Fixed";
        }
        else
        {
            UI.gameOver = true;
            StartCoroutine(UI.RestartTimer());
        }
    }
}
