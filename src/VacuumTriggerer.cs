/*
 * Reports objects entering and leaving this trigger to VacuumManager, which counts contacts per
 * object in range.
 */
using UnityEngine;

public class VacuumTriggerer : MonoBehaviour
{
	private void OnTriggerEnter(Collider other)
	{
		VacuumManager.instance.AddObject(other.GetComponent<ObjectProperties>());
	}

	private void OnTriggerExit(Collider other)
	{
		VacuumManager.instance.RemoveObject(other.GetComponent<ObjectProperties>());
	}
}
