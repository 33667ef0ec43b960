/*
 * Keeps the chase scrolling by spawning wave objects back to back, each filled with pooled tiles.
 * Start collects each difficulty's wave objects from the children of its parent transform and
 * hides them. It then begins with initialWave or a wave dealt from the first difficulty. Each
 * frame, once the last wave's end moves left of spawnPoint, a new wave is placed after it, and
 * each ChaseObject marker in the wave gets a tile from the tileset its kind selects.
 * ChaseProgressManager switches difficulty through the static instance.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

namespace ChaseSequence
{
    public class ChaseWaveSpawner : MonoBehaviour
    {
    
        public ChaseWave initialWave;
        public ChaseWave testWave;
        public float waveSpeed = 10;

        /// <summary>
        /// Only waves created after a SetDifficulty call use the new difficulty.
        /// </summary>
        ChaseWaveSpawner.Dificulty currentDificulty;
        public List<ChaseWaveSpawner.Tileset> tilesets = new List<Tileset>();
        public List<ChaseWaveSpawner.Dificulty> difficulties = new List<Dificulty>();

        int tileToCreateCounter;

        ChaseWave lastWave;

        public Vector3 spawnPoint;

        void OnDrawGizmos()
        {
            Gizmos.DrawWireSphere(spawnPoint, 1);
        }

        /// <summary>
        /// Set in Awake, because ChaseProgressManager's Start already calls SetDifficulty.
        /// </summary>
        public static ChaseWaveSpawner instance { get; private set; }

        void Awake()
        {
            instance = this;
        }

        void Start()
        {
            foreach (Dificulty dif in difficulties)
            {
                // Children without a ChaseWave are hidden too, but they are never dealt.
                dif.waveDefinitions = new List<ChaseWave>();
                foreach (Transform child in dif.waveDefinitionsParent)
                {
                    ChaseWave wave = child.GetComponent<ChaseWave>();
                    if (wave != null)
                    {
                        dif.waveDefinitions.Add(wave);
                    }
                    child.gameObject.SetActive(false);
                }
            }

            // The first difficulty is used until SetDifficulty picks another.
            currentDificulty = difficulties[0];

            if (initialWave == null)
            {
                CreateWave();
            }
            else
            {
                // The initial wave stays where it is in the scene and only gets its speed and
                // tiles.
                initialWave.speed = waveSpeed;
                PopulateWave(initialWave);
                lastWave = initialWave;
            }
        }

        public void SetDifficulty(int difficultyIndex)
        {
            print("setting difficulty " + difficultyIndex);
            currentDificulty = difficulties[difficultyIndex];
        }

        void Update()
        {
            // With spawnPoint.x at 12, a new wave starts once the last wave's end drops to 11.9.
            if (lastWave.EndValue < spawnPoint.x)
            {
                CreateWave();
            }
        }

        void CreateWave()
        {
            Vector3 offset = Vector3.zero;
            if (lastWave != null)
            {
                // Puts the new wave's start at the last wave's end, minus that wave's per-frame
                // movement. An end of 11.9 with ActualSpeed 0.1 places it at x 11.8.
                offset.x = lastWave.EndValue - spawnPoint.x - lastWave.ActualSpeed;
            }

            Vector3 pos = spawnPoint + offset;

            // Wave objects are reused: the same object is moved, activated and refilled each time
            // it is dealt.
            ChaseWave wave = currentDificulty.GetShuffledWave();
            wave.transform.position = pos;
            wave.gameObject.SetActive(true);
            wave.speed = waveSpeed;

            PopulateWave(wave);

            lastWave = wave;
        }

        void PopulateWave(ChaseWave wave)
        {

            ChaseObject[] objects = wave.GetComponentsInChildren<ChaseObject>();

            foreach (ChaseObject objPlacement in objects)
            {
                // The marker's kind is an index into tilesets.
                Tileset set = tilesets[objPlacement.kind];
                ChaseTile tile = set.PopTile();
                tile.transform.position = objPlacement.transform.position;
                // Parenting the tile to the wave makes it scroll with the wave, and the wave
                // returns it to its pool when it leaves view.
                wave.AttachTile(tile);
            }
        }

        [Serializable]
        public class Tileset
        {
            public List<ChaseTile> tiles = new List<ChaseTile>();

            public Queue<ChaseTile> pool = new Queue<ChaseTile>();
            int tileCreatedCounter = 0;

            public ChaseTile PopTile()
            {
                // The pool grows on demand, one instance at a time.
                if (pool.Count == 0)
                {
                    AddTileToPool();
                }

                ChaseTile tile = pool.Dequeue();
                tile.gameObject.SetActive(true);
                return tile;
            }

            public void PushTile(ChaseTile tile)
            {
                tile.gameObject.SetActive(false);
                pool.Enqueue(tile);
            }

            void AddTileToPool()
            {
                // Prefabs are used in rotation, so with three prefabs the fourth instance is a
                // copy of prefab 0.
                ChaseTile tile = Instantiate(tiles[tileCreatedCounter % tiles.Count]);
                // Lets the tile push itself back into this pool.
                tile.tileset = this;
                pool.Enqueue(tile);
                tileCreatedCounter++;
            }
        }
        [Serializable]
        public class Dificulty
        {
            public Transform waveDefinitionsParent;

            ChaseWave lastWave = null;
            public List<ChaseWave> waveDefinitions { get; set; }

            List<ChaseWave> shuffledWaveDefinitions = new List<ChaseWave>();

            /// <summary>
            /// Deals waves from a deck, taking from the end. When the deck is empty, every wave
            /// except the last one dealt is shuffled, and that wave goes to index 0 so it comes out
            /// last. With A, B, C and C last dealt, the deck is [C, then A and B in shuffled
            /// order], so no wave repeats across a reshuffle unless it is the only one.
            /// </summary>
            public ChaseWave GetShuffledWave()
            {
                if (shuffledWaveDefinitions.Count == 0)
                {
                    print("shuffled");
                    shuffledWaveDefinitions.AddRange(waveDefinitions);

                    if (lastWave != null)
                    {
                        shuffledWaveDefinitions.Remove(lastWave);
                    }

                    shuffledWaveDefinitions.FisherYatesShuffle();
                    if (lastWave != null)
                    {
                        shuffledWaveDefinitions.Insert(0, lastWave);
                    }
                }

                ChaseWave wave = shuffledWaveDefinitions.GetLast();
                shuffledWaveDefinitions.Remove(wave);
                lastWave = wave;
                return wave;
            }
        }

        private class WaveDefinition
        {
            public int[][] tiles;
        }

    }
}
