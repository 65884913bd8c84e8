/*
 * Spawns tank prefabs on keyboard input: e for enemy, f for friendly, p for player. Each tank is
 * instantiated at the game camera's position and rotation, then dropped to y = 0. Enemy and
 * friendly tanks also get a random x/z offset around that point.
 */
using UnityEngine;

[System.Serializable]
public class GameManager : MonoBehaviour
{
	public Transform enemyTank;
	
	public Transform friendlyTank;
	
	public Transform playerTank;
	
	public Transform gameCamera;
	
	public virtual void createEnemyTank() {
		Transform tempEnemyTank = (Transform)Instantiate(enemyTank, gameCamera.position, gameCamera.rotation);
		Vector3 enemyPosition = tempEnemyTank.position;
		enemyPosition.y = 0;
		// Integer Random.Range excludes its max, so each offset is a whole number from -15 to 14
		// units.
		enemyPosition.x = enemyPosition.x + Random.Range(-15, 15);
		enemyPosition.z = enemyPosition.z + Random.Range(-15, 15);
		tempEnemyTank.position = enemyPosition;
	}
	public virtual void createFriendlyTank() {
		Transform tempFriendlyTank = (Transform)Instantiate(friendlyTank, gameCamera.position, gameCamera.rotation);
		Vector3 friendlyPosition = tempFriendlyTank.position;
		friendlyPosition.y = 0;
		friendlyPosition.x = friendlyPosition.x + Random.Range(-5, 5);
		friendlyPosition.z = friendlyPosition.z + Random.Range(-5, 5);
		tempFriendlyTank.position = friendlyPosition;
	}
	public virtual void createPlayerTank() {
		Transform tempPlayerTank = (Transform)Instantiate(playerTank, gameCamera.position, gameCamera.rotation);
		Vector3 playerPosition = tempPlayerTank.position;
		playerPosition.y = 0;
		tempPlayerTank.position = playerPosition;
	}
	// Update is called once per frame
	public virtual void Update ()
	{
		// The else-if chain means at most one tank spawns per frame.
		if (Input.GetKeyDown("e")) {
			createEnemyTank();
		} else if (Input.GetKeyDown("f")) {
			createFriendlyTank();
		} else if (Input.GetKeyDown("p")) {
			createPlayerTank();
		}
	}
}
