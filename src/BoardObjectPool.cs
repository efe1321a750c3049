/*
 * Keeps a stack of inactive instances of a board-cell prefab, filled in Start, so cells can be
 * reused instead of created and destroyed. GetObject hands out a pooled instance, or a new one if
 * the stack is empty, detached from the pool and active. ReturnObject resets the cell's colour,
 * text, decoration children and word data, then stacks it again. Each instance created here gets a
 * PooledObject marker that points back to this pool. ReturnObject checks that marker and destroys
 * objects that carry none or belong to another pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BoardObjectPool : MonoBehaviour
{
    public GameObject prefab;
    public Color defautlColor;
    public int amountOfPoolFirst = 100;
    /// <summary>
    /// Holds only deactivated instances parented under this pool; anything popped from it is ready
    /// for reuse.
    /// </summary>
    Stack<GameObject> inactiveInstances = new Stack<GameObject>();

    void Start()
    {
        for (int i = 0; i < amountOfPoolFirst; i++)
        {
            GameObject spawned = GameObject.Instantiate(prefab);
            PooledObject po = spawned.AddComponent<PooledObject>();
            po.pool = this;
            spawned.transform.SetParent(this.transform);
            spawned.SetActive(false);
            inactiveInstances.Push(spawned);
        }
    }

    public GameObject GetObject()
    {
        GameObject spawnedObject;
        if (inactiveInstances.Count > 0)
        {
            spawnedObject = inactiveInstances.Pop();
        }
        else
        {
            // This branch also runs if GetObject is called before Start has filled the stack.
            // Extra instances made here join the pool when returned.
            spawnedObject = GameObject.Instantiate(prefab);
            PooledObject po = spawnedObject.AddComponent<PooledObject>();
            po.pool = this;
        }
        spawnedObject.transform.SetParent(null);
        spawnedObject.SetActive(true);
        return spawnedObject;
    }

    public void ReturnObject(GameObject toReturn)
    {
        // Stops any running tween on the cell, so a tween cannot keep animating it while it is
        // inactive or after it is handed out again.
        LeanTween.cancel(toReturn.gameObject);
        PooledObject po = toReturn.GetComponent<PooledObject>();
        if (po != null && po.pool == this)
        {
            toReturn.GetComponent<Image>().color = defautlColor;
            toReturn.GetComponentInChildren<Text>().enabled = false;
            Transform child = toReturn.transform.Find("highlight");
            if (child != null)
            {
                // Destroy takes effect only at the end of the frame, so the child is detached
                // first. A cell reused within the same frame then no longer finds it. Find matches
                // only a direct child with that exact name.
                child.SetParent(null);
                Destroy(child.gameObject);
            }
            Transform childcoin = toReturn.transform.Find("coin");
            if (childcoin != null)
            {
                childcoin.SetParent(null);
                Destroy(childcoin.gameObject);
            }

            Transform childPlane = toReturn.transform.Find("plane");
            if (childPlane != null)
            {
                childPlane.SetParent(null);
                Destroy(childPlane.gameObject);
            }

            // Clears the word data so a reused cell does not report words from its earlier
            // placement.
            toReturn.GetComponent<GridCellController>().HorizontalWord = string.Empty;
            toReturn.GetComponent<GridCellController>().VerticalWord = string.Empty;
            toReturn.GetComponent<GridCellController>().isFirstLetterOfWord = false;
            toReturn.transform.SetParent(this.transform);
            toReturn.SetActive(false);
            inactiveInstances.Push(toReturn);
        }
        else
        {
            // The object is destroyed, not pooled.
            Debug.LogWarning(toReturn.name + " was returned to a pool it wasn't spawned from! Destroying.");
            Destroy(toReturn);
        }
    }
}
