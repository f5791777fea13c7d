/*
 * Builds the play area at scene start by stacking a set number of lane prefabs along z as
 * children, then placing a player on a random lane. Each frame it checks the time since the scene
 * loaded. From 46 seconds on it raises the move speed of all DataScript objects, and at 83 seconds
 * it loads the scene at build index 2. Other scripts call FlipBoard or FlipLane to toggle lane
 * directions and reach scoring through UiManager. The player's lane moves go through GetNextLane
 * and GetPreviousLane, which index the same _lanes list the lanes were added to.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

namespace Assets.Scripts
{
    public class BoardManager : MonoBehaviour
    {
        [SerializeField] private GameObject _playerPrefab;

        [SerializeField] private Lane _lanePrefab;

        /// <summary>
        /// Generated lanes are appended here in creation order, so an index into this list is the
        /// lane number used by FlipLane and the lane-step methods.
        /// </summary>
        [SerializeField] private List<Lane> _lanes;

        [SerializeField] private int _numberOfLanes = 4;

        
        /// <summary>
        /// Public so that Bullet, FireWall and the despawner can report scores to the UI through
        /// this board.
        /// </summary>
        public UiManager UiManager;

        private GameObject _board;
        private GameObject _player;

        
        /// <summary>
        /// Running sum of lane depths; after generation it is the total z extent, e.g. four lanes
        /// of z scale 1 give 4.
        /// </summary>
        private float _offset;

        // swap things to speed it up
        private bool _speedUp;
        
        
        private void Start()
        {
            UiManager = FindObjectOfType<UiManager>();

            GenerateGame(_numberOfLanes);
        }
        
        private void Update()
        {
            if (Time.timeSinceLevelLoad >= 83)
            {
                SceneManager.LoadScene(2);
            }
            
            // Level Change
            if (Time.timeSinceLevelLoad >= 46)
            {
                // Speed Things Up
                _speedUp = true;
                // Runs on every frame once the threshold is passed, so data spawned later also
                // gets speed 6 on a following frame.
                SpeedUpEVERYTHING();
            }
        }
        
        private void GenerateGame(int laneNumber)
        {
            for (int i = 0; i < laneNumber; i++)
            {
                GenerateLane(i);
            }
            
            // The player is made last because its z uses the finished _offset and SetLane needs
            // the lane list already filled.
            GeneratePlayer();
        }

        
        private void GeneratePlayer()
        {
            // With four lanes of depth 1, _offset is 4 and the player starts at z 0.
            _player = Instantiate(_playerPrefab, new Vector3(0, 0, _offset / 2 - 2), transform.rotation);
            _player.gameObject.transform.SetParent(this.transform);
            
            // Integer Random.Range excludes the upper bound, so this picks 0 to _numberOfLanes -
            // 1.
            int random = Random.Range(0, _numberOfLanes);
            _player.GetComponent<Player>().SetLane(_lanes[random], random);
        }

        // ------------------------
        // Lanes
        // 
        
        private void GenerateLane(int number)
        {
            Lane newLane = Instantiate(_lanePrefab, new Vector3(0, 0, _offset), transform.rotation);
            newLane.gameObject.transform.SetParent(this.transform);
            _lanes.Add(newLane);
            newLane.name = "Lane " + number;
            // Each lane starts where the previous one ended, because _offset grows by this lane's
            // depth only after it is placed.
            _offset += newLane.transform.localScale.z;
        }

        
        private void GenerateBoard()
        {
            _board = GameObject.CreatePrimitive(PrimitiveType.Cube);
            _board.transform.position = new Vector3(0, -1, _offset / 2 - _lanes[0].transform.localScale.y);
            _board.gameObject.transform.SetParent(this.transform);
            _board.transform.name = "Board";
            _board.transform.localScale = new Vector3(_lanes[0].transform.localScale.x + 1, 1, _offset + 1);
        }
        
        public void FlipBoard()
        {
            for (int i = 0; i < _numberOfLanes; i++)
            {
                FlipLane(i);
            }
        }
        
        // waits for signal to flip specific lanes
        public void FlipLane(int laneNumber)
        {
            _lanes[laneNumber].ChangeDirection();
        }

        
        public void GetNextLane(int currentLane)
        {
            // Clamped at the last lane: with 4 lanes, currentLane 3 stays 3 and the player is set
            // on lane 3 again.
            if (currentLane + 1 < _lanes.Count)
            {
                currentLane++;
            }
            _player.GetComponent<Player>().SetLane(_lanes[currentLane], currentLane);
        }
        
        public void GetPreviousLane(int currentLane)
        {
            // At lane 0 the index stays 0, so the player is set on the first lane again.
            if (currentLane - 1 >= 0)
            {
                currentLane--;
            }
            _player.GetComponent<Player>().SetLane(_lanes[currentLane], currentLane);
        }
        
        
        // Speed Things up
        //
        public void SpeedUpEVERYTHING()
        { 
            DataScript[] dataObjects = FindObjectsOfType<DataScript>();
            foreach (DataScript data in dataObjects)
            {
                data.MoveSpeed = 6f;
            }
        }
    }
}
