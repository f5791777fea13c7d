/*
 * Spawns data objects along a set of lanes, each lane on its own timer whose interval is drawn
 * from a set of evenly spaced rates. Awake builds two despawners past the lane ends and sets up
 * the per-lane arrays. Start then flips every lane, and Update spawns at the left or right end
 * according to each lane's flag. Flipping a lane moves where new data appear and asks every
 * existing DataScript to turn, which only those on that lane do. The three Types counts must
 * describe DataPrefabs in order: good prefabs, then bad, then power-ups.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Scripts
{
    public class LaneManagerScript : MonoBehaviour
    {
        public int LaneCount;
        public float SpawnRateMax;

        private float[] _spawnTimer;
        private float[] _spawnRateSet;
        private float[] _spawnRateRand;

        public float GoodOdds;
        public float PowerUpOdds;
        public int GoodTypes;
        public int BadTypes;
        public int PowerUpTypes;

        private bool[] _direcionIsLeft;

        public Vector2 LaneWorldPos;
        public float XFlipDistance;
        public float ZSpacing;

        public GameObject[] DataPrefabs;
        private List<GameObject> _dataObjects;

        public GameObject DespawnerPrefab;
        private List<GameObject> _despawnerObjects;

        private void Awake()
        {
            _despawnerObjects = new List<GameObject>();

            // one despawner just outside each end of the lanes
            Vector3 despawnerScale = new Vector3(1f, 1f, LaneCount + ZSpacing * LaneCount);

            // Each despawner sits 1.5 units outside a spawn point, left of LaneWorldPos.x or right
            // of LaneWorldPos.x + XFlipDistance.
            GameObject leftDespawner = Instantiate(DespawnerPrefab, new Vector3(LaneWorldPos.x - 1.5f, LaneWorldPos.y, LaneCount), Quaternion.identity);
            leftDespawner.transform.localScale = despawnerScale;
            _despawnerObjects.Add(leftDespawner);

            GameObject rightDespawner = Instantiate(DespawnerPrefab, new Vector3(LaneWorldPos.x + XFlipDistance + 1.5f, LaneWorldPos.y, LaneCount), Quaternion.identity);
            rightDespawner.transform.localScale = despawnerScale;
            _despawnerObjects.Add(rightDespawner);

            _dataObjects = new List<GameObject>();

            _direcionIsLeft = new bool[LaneCount];
            _spawnTimer = new float[LaneCount];
            _spawnRateSet = new float[LaneCount];
            _spawnRateRand = new float[LaneCount];

            for (int lane = 0; lane < LaneCount; lane++)
            {
                _direcionIsLeft[lane] = true;
                // Evenly spaced intervals: SpawnRateMax 4 with four lanes gives 1, 2, 3 and 4
                // seconds.
                _spawnRateSet[lane] = SpawnRateMax / LaneCount * (lane + 1);
            }

            for (int lane = 0; lane < LaneCount; lane++)
            {
                // Each lane draws its first interval from any lane's rate, so two lanes may share
                // one.
                _spawnRateRand[lane] = _spawnRateSet[Random.Range(0, LaneCount)];
            }
        }

        private void Start()
        {
            // Awake set every flag to true, so after this flip every lane spawns at the right end
            // first.
            FlipBoard();
        }

        private void Update()
        {
            for (int lane = 0; lane < LaneCount; lane++)
            {
                if (_spawnTimer[lane] >= _spawnRateRand[lane])
                {
                    bool isGood = Random.Range(0f, 1f) <= GoodOdds;
                    bool isLeft = _direcionIsLeft[lane];

                    // good data may still turn bad when this lane is picked at random
                    if (isGood && Random.Range(0, LaneCount) == lane)
                    {
                        // With GoodOdds 0.7 and four lanes, a spawn ends up good with chance 0.7 ×
                        // 0.75 = 0.525.
                        isGood = false;
                    }

                    SpawnData(isGood, isLeft, lane);

                    // Subtracting instead of zeroing keeps the overshoot, so a late frame does not
                    // push back the next spawn.
                    _spawnTimer[lane] -= _spawnRateRand[lane];
                    _spawnRateRand[lane] = _spawnRateSet[Random.Range(0, LaneCount)];
                }

                _spawnTimer[lane] += Time.deltaTime;
            }
        }

        private void SpawnData(bool isGood, bool isLeft, int laneId)
        {
            int prefabIndex;

            if (isGood)
            {
                prefabIndex = Random.Range(0, GoodTypes);
            }
            else
            {
                // Example layout with 4 good, 4 bad and 2 power-up types: good 0–3, bad 4–7,
                // power-ups 8–9.
                prefabIndex = GoodTypes + Random.Range(0, BadTypes);

                // A bad pick becomes a power-up when the roll exceeds PowerUpOdds, so power-ups
                // make up 1 − PowerUpOdds of bad spawns.
                if (Random.Range(0f, 1f) > PowerUpOdds)
                {
                    prefabIndex = GoodTypes + BadTypes + Random.Range(0, PowerUpTypes);
                }
            }

            float spawnX = isLeft ? LaneWorldPos.x : LaneWorldPos.x + XFlipDistance;
            // Lanes are spaced 1 + ZSpacing apart in z: ZSpacing 0.5 puts lane 2 at z 3.
            Vector3 spawnPosition = new Vector3(spawnX, LaneWorldPos.y, laneId + laneId * ZSpacing);

            GameObject data = Instantiate(DataPrefabs[prefabIndex], spawnPosition, Quaternion.identity);
            data.transform.parent = gameObject.transform;

            _dataObjects.Add(data);
            // Needs a DataScript on the prefab's root; InitData turns left-end data so they head
            // right.
            data.GetComponent<DataScript>().InitData(isLeft, laneId);
        }

        public void FlipTrackDirection(int laneNumber)
        {
            _direcionIsLeft[laneNumber] = !_direcionIsLeft[laneNumber];

            DataScript[] dataObjects = FindObjectsOfType<DataScript>();
            foreach (DataScript data in dataObjects)
            {
                data.SwapTrack(laneNumber);
            }
        }

        public void FlipBoard()
        {
            for (int lane = 0; lane < LaneCount; lane++)
            {
                FlipTrackDirection(lane);
            }
        }
    }
}
