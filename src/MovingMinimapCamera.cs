/*
 * Each LateUpdate moves this camera above the player, copying its x and z but keeping its own
 * height.
 */
using UnityEngine;

public class MovingMinimapCamera : MonoBehaviour
{
    private GameObject player;
    


    private void start()
    {
      
       
    }

    void LateUpdate()

    {

        if (player == null)

        {
            player = GameObject.FindGameObjectWithTag("Player");
            // Until a Player-tagged object exists, the frame is skipped.
            if (player == null) return;
        }
        
        Vector3 newPosition = player.transform.position;
        newPosition.y = transform.position.y;
        transform.position = newPosition;
        


    }
}
