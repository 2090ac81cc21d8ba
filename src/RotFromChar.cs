/*
 * On enable, rotates this object about z so its local x axis points from the character toward it.
 * It does nothing when there is no CharControl instance.
 */
using UnityEngine;

public class RotFromChar : MonoBehaviour {

	void OnEnable () 
	{
		UpdateAngle();
	}

	private void UpdateAngle()
	{
		if(CharControl.Instance == null)
		{
			return;
		}
		Vector3 vector = transform.position - CharControl.Instance.transform.position;
		float z = Vector3.Angle(vector, Vector3.up);
		if (vector.x > 0f)
		{
			z = -z;
		}
		transform.localEulerAngles = new Vector3(0f, 0f, z + 90f);
	}
}
