using UnityEngine;

public class CarSpawner : MonoBehaviour
{
    private float elapsedTime;
    private float timeBetweenSpawns;
    private int totalCars;
    public Object car;
    /// <summary>
    /// This is static, so it is shared by all spawners; Start sets it back for each new game.
    /// </summary>
    public static float speed = 2f;


    // Start is called before the first frame update
    void Start()
    {
        elapsedTime = 0;
        timeBetweenSpawns = 3;
        speed = 2f;

        totalCars = 0;
    }

    // Update is called once per frame
    void Update()
    {
        //Allows scene to start as a pre-game title screen.
        if (UI.gameHasStarted)
        {
            elapsedTime += Time.deltaTime;


            // Every ten spawns, the gap shrinks by 0.3 s and speed rises by 0.2. For example, 3 s
            // drops to 2.7 s, and it is clamped at a 1.5 s floor and a speed cap of 3.
            if (totalCars >= 10)
            {
                timeBetweenSpawns -= 0.3f;
                speed += 0.2f;

                //Bounds for Time between spawns
                if (timeBetweenSpawns <= 1.5f)
                    timeBetweenSpawns = 1.5f;
                //Bounds for speed.
                if (speed >= 3f)
                    speed = 3;

                //Just a little Debug Stuff
                print(timeBetweenSpawns);
                print(speed);

                totalCars = 0;
            }

            // Spawning stops once the game is over, but elapsed time still accumulates.
            if (elapsedTime > timeBetweenSpawns && !UI.gameOver)
            {
                elapsedTime = 0;
                Instantiate(car, gameObject.transform.position, gameObject.transform.rotation);
                totalCars += 1;
            }
                
        }
    }
}
