/*
 * Keeps the camera at a fixed z offset from the target and eases its x toward the target's. It
 * also raises the camera by a base height that follows the player's ground, jump or jetpack state.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Smooth Follow")]
public class CameraFollowScript : MonoBehaviour {

    public Transform target;

    float distance;
    float height;
    float currentHeight;
    public float horizontalSpeed = 2f;
    float currentXPos;
    float currentBaseHeight;
    public float baseHeight;
    
    void Awake()
    {
        height = transform.position.y;
        // Keeps the camera 35 units lower on z than its placed offset: a camera placed at z -10
        // with the target at 0 stays at the target's z minus 45.
        distance = transform.position.z - target.position.z-35;
        currentHeight = height;
    }

    void Update()
    {
        if (!target) return;

        currentXPos = Mathf.Lerp(currentXPos, target.position.x, horizontalSpeed * Time.deltaTime);
        baseHeight = PlayerScript.instance.baseHeight+3f;
        if (PlayerScript.instance.controller.isGrounded || PlayerPowerManager.instance.isJetpackEnabled)
            baseHeight = target.transform.position.y +3f;

        if (PlayerPowerManager.instance.isJetPackJustTurnedOff)
            baseHeight = target.transform.position.y;

        // Height moves at most 50 units per second, so changes of base height glide instead of
        // snapping.
        currentBaseHeight = Mathf.MoveTowards(currentBaseHeight, baseHeight, 50f * Time.deltaTime);

        transform.position = new Vector3(currentXPos, currentHeight + currentBaseHeight, target.position.z + distance);
    }
}
