/*
 * Keeps reusable copies of one prefab under a parent, so callers take an inactive copy instead of
 * instantiating a new one. The constructor pre-creates pooledAmount inactive copies.
 * GetPooledObject activates and returns the first free copy and adds a copy when willGrow allows.
 * Clear deactivates every copy, which returns them all to the pool.
 */
using UnityEngine;
using System.Collections.Generic;
[System.Serializable]
public class ObjectPool
{
   
    public GameObject pooledObject;
    public List<GameObject> objectPool;
    public int pooledAmount;
    public bool willGrow;
    public Transform poolParent;

    public ObjectPool(GameObject pooledObject, int pooledAmount, bool willGrow, Transform poolParent)
    {

        this.pooledObject = pooledObject;
        this.pooledAmount = pooledAmount;
        this.willGrow = willGrow;
        this.poolParent = poolParent;
        objectPool = new List<GameObject>();
        GameObject obj;


        for (int i = 0; i < pooledAmount; i++)
        {
            obj = (GameObject)GameObject.Instantiate(this.pooledObject);
            obj.SetActive(false);
            objectPool.Add(obj);
            // The suffix is the list size after adding, so the third copy ends in " #3".
            obj.name = obj.name + " #" + objectPool.Count;
            obj.transform.parent = poolParent;

        }
    }
	
	
	public GameObject GetPooledObject() {
		
		for (int i = 0; i < objectPool.Count; i++)
        {
            // A copy that is inactive in the hierarchy counts as free, including one whose parent
            // is inactive.
            if (!objectPool[i].activeInHierarchy)
            {
                objectPool[i].SetActive(true);
                return objectPool[i];
            }
        }

        if (willGrow) {
            GameObject obj = (GameObject)GameObject.Instantiate(pooledObject);
            obj.SetActive(false);
            objectPool.Add(obj);
            obj.name = obj.name + " #" + objectPool.Count;
            obj.transform.parent = poolParent;
            obj.SetActive(true);
            return obj;
        }

        // With no free copy and willGrow false, the caller gets null.
        return null;
	}

    public void Clear() {
        for (int i = 0; i < objectPool.Count; i++) {
            objectPool[i].SetActive(false);
        }
    }


}
