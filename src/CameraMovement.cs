/*
 * Follows the player horizontally, leading in the direction of movement, and zooms the
 * orthographic camera in as the player loses health.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour
{
    Transform player;
    PlayerActions playerActions;

    Vector3 target;
    public float anticipationMultiplier;   //determines how far the camera leads ahead of the moving player
    public float speedMultiplier;
    float normalSize = 5;
    float currentSize = 5;


    void Start()
    {
        player = GameObject.FindWithTag("Player").transform;
        playerActions = player.gameObject.GetComponent<PlayerActions>();
    }

    void Update()
    {
        float anticipatedX = player.position.x + playerActions.moveSpeed * playerActions.moveDirection * anticipationMultiplier;
        target = new Vector3(anticipatedX, transform.position.y, transform.position.z);

        // Lerping by speed times frame time closes a fraction of the remaining gap each frame,
        // which gives a smooth catch-up.
        transform.position = Vector3.Lerp(transform.position, target, speedMultiplier * Time.deltaTime);

        //zoom
        if (playerActions.isActiveAndEnabled)
        {
            // Size scales as health plus ten over max health plus ten. At 0 of 10 health it is 5 ×
            // 10/20 = 2.5, and at full health it is 5.
            currentSize = normalSize * ((playerActions.health + 10f) / (playerActions.maxHealth + 10f));
            Camera.main.orthographicSize = currentSize;
        }
    }


}
