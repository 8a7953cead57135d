/*
 * Recycles a fixed pool of spawned objects instead of creating new ones. Start instantiates
 * columnPoolSize copies parked at (-15, -25) under this transform. Every spawnRate seconds, Update
 * moves the next copy in round-robin order to a spawn point, while GC reports the game started and
 * Flappy_Controller is not over.
 */
using UnityEngine;

public class PlatformPool : MonoBehaviour {

    public GameObject columnPrefab;
    public int columnPoolSize = 5;
    public float spawnRate = 3f;
    public float columnMin = -1.5f, columnMax = 1.5f;
    int currentColumn = 0;
    Vector2 objectPoolPosition = new Vector2(-15f , -25f);
    [SerializeField] bool isHorizontal;
    [SerializeField] float spawnXPosition = 10f;
    [SerializeField] float spawnYPosition = 10f;
    float timeSinceLastSpawned;
    GameObject[] columns;
    [SerializeField]
    DoodleJumpManager GC;
    void Start() {
        timeSinceLastSpawned = 0;
        // Overwrites any serialized GC with the DoodleJumpManager on this same GameObject.
        GC = GetComponent<DoodleJumpManager>();
        columns = new GameObject[columnPoolSize];
        for (int i = 0; i < columnPoolSize; i++) {
            columns[i] = Instantiate(columnPrefab, objectPoolPosition, Quaternion.identity, transform);
        }

    }

    // Update is called once per frame



    void Update() {

        // Time keeps accumulating before the game starts, so the first spawn can come right after
        // it does.
        timeSinceLastSpawned += Time.deltaTime;
        if (!Flappy_Controller.instance.gameOver && timeSinceLastSpawned >= spawnRate && GC.gameStarted) {
            timeSinceLastSpawned = 0;
            // Only one axis is randomized within columnMin to columnMax, and the other keeps its
            // serialized spawn value.
            if (isHorizontal) {
                spawnXPosition = Random.Range(columnMin, columnMax);
            } else {
                spawnYPosition = Random.Range(columnMin, columnMax);
            }
            columns[currentColumn].transform.position = new Vector2(spawnXPosition, spawnYPosition);
            currentColumn++;
            // With 5 objects and a 3-second rate, each object is reused every 15 seconds.
            if (currentColumn >= columnPoolSize) {
                currentColumn = 0;
            }
        }
    }
}
