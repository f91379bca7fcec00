/*
 * Keeps a live list of objects touching this collider, adding each on collision enter and removing
 * it on exit.
 */
using System.Collections.Generic;
using UnityEngine;

public class CollisionTracker : MonoBehaviour
{
    List<GameObject> currentCollisions = new List<GameObject>();

    private void OnCollisionEnter(Collision other) {
        currentCollisions.Add(other.gameObject);
    }

    private void OnCollisionExit(Collision other) {
        currentCollisions.Remove(other.gameObject);
    }

    /// <summary>
    /// Returns the field's list itself, so callers see later changes.
    /// </summary>
    public List<GameObject> GetCurrentCollisions(){
        return currentCollisions;
    }
}
