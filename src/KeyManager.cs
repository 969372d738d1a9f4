/*
 * At scene start, spawns three key prefabs. Each key goes to a point picked at random from its own
 * list of candidate positions and is parented under that point.
 */
using System.Collections.Generic;
using UnityEngine;

public class KeyManager : MonoBehaviour
{
    public GameObject key1Prefab;
    public GameObject key2Prefab;
    public GameObject key3Prefab;

    public List<GameObject> _1keyPos;
    
    public List<GameObject> _2keyPos;
    
    public List<GameObject> _3keyPos;
    
    // Start is called before the first frame update
    void Start()
    {
        // With integer arguments Random.Range excludes the upper bound, so the index runs from 0
        // to Count - 1. An empty list leaves no valid index for the lookup below.
        int key1PosIndex = Random.Range(0, _1keyPos.Count);
        Debug.Log(key1PosIndex);
        GameObject key1 = Instantiate(key1Prefab, _1keyPos[key1PosIndex].transform.position, Quaternion.identity);
        // SetParent keeps the key at the spawn point's world position and makes it move with that
        // point from now on.
        key1.transform.SetParent(_1keyPos[key1PosIndex].transform);
        int key2PosIndex = Random.Range(0, _2keyPos.Count);
        GameObject key2 = Instantiate(key2Prefab, _2keyPos[key2PosIndex].transform.position, Quaternion.identity);
        key2.transform.SetParent(_2keyPos[key2PosIndex].transform);
        int key3PosIndex = Random.Range(0, _3keyPos.Count);
        GameObject key3 = Instantiate(key3Prefab, _3keyPos[key3PosIndex].transform.position, Quaternion.identity);
        key3.transform.SetParent(_3keyPos[key3PosIndex].transform);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
