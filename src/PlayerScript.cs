/*
 * Moves the player each frame while playing. Arrow keys change the lane, x slides toward that
 * lane, Up jumps from the ground under gravity, and an active jetpack instead holds the player at
 * a fixed flying height. Forward speed is the start speed times the jetpack boost. Touching an
 * obstacle ends the game, a coin is counted and deactivated, and a power-up is switched on and its
 * pickup destroyed.
 */
using UnityEngine;

public class PlayerScript : MonoBehaviour {

	public static PlayerScript instance;
	public CharacterController controller;
	public GameObject[] playerFBX;
	public GameObject[] jetPackObject;
	public GameObject[] magnetObject;

	internal float speedBoostDueToJetPack = 1f;
	// 1 while flying with the jetpack, else 0.
	internal int isJetPackActive;
	internal bool hasJumpedFromGround;
	// The height of the ground the player last stood on; the camera holds it during a jump.
	internal float baseHeight;

	int lane = 1;
	float verticalSpeed;

	void Awake()
	{
		instance = this;
	}

	void Update()
	{
		if (Game.gameState != Game.GameState.Playing)
			return;

		GameManager settings = GameManager.instance;
		if (Input.GetKeyDown (KeyCode.LeftArrow) && lane > 0)
			lane--;
		// lane stays between 0 and the last index of lanePositions, so with three lanes a Right
		// press in lane 2 is ignored.
		if (Input.GetKeyDown (KeyCode.RightArrow) && lane < settings.lanePositions.Length - 1)
			lane++;

		float y;
		if (isJetPackActive == 1)
		{
			verticalSpeed = 0f;
			// The player rises toward jetPackHeight at jumpHeight units per second. y is this
			// frame's change, not a position, and falling speed is dropped so it does not carry
			// over after flight.
			y = Mathf.MoveTowards (transform.position.y, settings.jetPackHeight, settings.jumpHeight * Time.deltaTime) - transform.position.y;
		}
		else
		{
			if (controller.isGrounded)
			{
				hasJumpedFromGround = false;
				baseHeight = transform.position.y;
				verticalSpeed = 0f;
				if (Input.GetKeyDown (KeyCode.UpArrow))
				{
					verticalSpeed = settings.jumpHeight;
					hasJumpedFromGround = true;
					PlayerAnimationController.instance.PlayJumpAnimation ();
				}
			}
			// Gravity is applied even on grounded frames, so the controller keeps pressing down
			// and isGrounded stays true while running.
			verticalSpeed -= settings.gravity * Time.deltaTime;
			y = verticalSpeed * Time.deltaTime;
		}
		// This is the step toward the lane's x, capped at playerLeftRightSpeed per second, so a
		// lane change takes several frames.
		float x = Mathf.MoveTowards (transform.position.x, settings.lanePositions [lane], settings.playerLeftRightSpeed * Time.deltaTime) - transform.position.x;
		controller.Move (new Vector3 (x, y, settings.playerStartSpeed * speedBoostDueToJetPack * Time.deltaTime));
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag ("Obstacle"))
		{
			GameManager.instance.GameIsOver ();
		}
		else if (other.CompareTag ("Coin"))
		{
			GamePlayGUI.instance.coinsCollected++;
			// Back to its pool.
			other.gameObject.SetActive (false);
		}
		else if (other.CompareTag ("Jetpack"))
		{
			PlayerPowerManager.instance.EnableJetPack ();
			Destroy (other.gameObject);
		}
		else if (other.CompareTag ("Magnet"))
		{
			PlayerPowerManager.instance.EnableMagnet ();
			Destroy (other.gameObject);
		}
	}
}
