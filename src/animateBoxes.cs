/*
 * Endlessly, every 3 to 14 whole seconds, spawns the path prefab with its animation slowed to a
 * hundredth of normal speed, and parents a random box with a random yaw to it so the box rides the
 * path.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class animateBoxes : MonoBehaviour
{
	public GameObject animationPath;
	public GameObject[] theBoxes;
	public virtual IEnumerator Start ()
	{
		while (true) {
			GameObject thisPath = (GameObject)Instantiate(animationPath, transform.position, Quaternion.identity);
			thisPath.animation["Take 001"].speed = 0.01f;
			Quaternion thisRotation = Quaternion.identity;
			thisRotation.eulerAngles = new Vector3(0, Random.Range(0, 360), 0);
			GameObject thisBox = (GameObject)Instantiate(theBoxes[Random.Range(0, theBoxes.Length)], thisPath.transform.position, thisRotation);
			thisBox.transform.parent = thisPath.transform;
			// At 0.01 speed, one pass lasts 100 clip lengths; 101 lets it finish before the path
			// and its child box are destroyed.
			Destroy(thisPath, thisPath.animation.clip.length * 101);
			yield return new WaitForSeconds(Random.Range(3, 15));
		}
	}
}
