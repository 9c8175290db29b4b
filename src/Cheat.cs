using UnityEngine;

public class Cheat : MonoBehaviour
{
    void Update()
    {
        // Mark all nodes on map as completed by pressing P and V
        if(Input.GetKey(KeyCode.P) && Input.GetKeyDown(KeyCode.V)){
            // Only nodes already in the scene are marked, and nothing is saved through the
            // manager.
            foreach (var item in FindObjectsOfType<FightNode>())
            {
                item.completed = true;
            }
        }
    }
}
