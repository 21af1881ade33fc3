using UnityEngine;

public class Randomizer : MonoBehaviour
{

    //Stores our positions
    public Vector2 [] newPositions;
    public GameObject [] toolPrefabs;
    public static Randomizer randomizer;

    // Awake is called when the script instance is being loaded
      private void Awake()
    {
 
        randomizer = this;
    }

    //Used for initialization
    void Start()
    {


    }

    //Called once per frame
    void Update()
    {
    }

    public void RearrangeTools()
    {
        for (int i = 0; i < toolPrefabs.Length; i++)
        {
            GameObject current = toolPrefabs[i];
            // Random.Range with ints excludes the upper bound, so an index is picked from 0 to
            // i-1, and on i = 0 this is Range(0, 0), which returns 0.
            int randomIndex = Random.Range(0, i);
            toolPrefabs[i] = toolPrefabs[randomIndex];
            toolPrefabs[randomIndex] = current;
            // Both swapped tools move to the slots matching their new indices, so newPositions needs
            // at least as many entries as toolPrefabs.
            toolPrefabs[i].transform.position = newPositions[i];
            current.transform.position = newPositions[randomIndex];
        }

    }
}
