/*
 * Holds a reference to the BoardObjectPool this object is tied to.
 */
using UnityEngine;

public class PooledObject : MonoBehaviour
{
    public BoardObjectPool pool;
}
