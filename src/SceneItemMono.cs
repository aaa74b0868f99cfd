/*
 * Holds an item id on a scene object; Awake does nothing.
 */
using Tutorial;
using UnityEngine;


public class SceneItemMono:MonoBehaviour
{
    public int itemId;
    private void Awake()
    {
        
    }
 
}
