using UnityEngine;

/// <summary>
/// Spins its object on its own axes while enabled (e.g. the big card shrinking away when a card
/// is dropped).
/// </summary>
public class objectRotateLoop : MonoBehaviour
{
	public Vector3 anglesPerSecond = new Vector3(0f, 0f, 360f);

	void Update ()
	{
		transform.Rotate(anglesPerSecond * Time.deltaTime);
	}
}
