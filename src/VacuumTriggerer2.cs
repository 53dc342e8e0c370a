/*
 * Hands every object touching this trigger to VacuumManager on each physics step.
 */
using UnityEngine;

public class VacuumTriggerer2 : MonoBehaviour
{
	private void OnTriggerEnter(Collider other)
	{
    }

	private void OnTriggerStay(Collider other)
	{
        VacuumManager.instance.SuckObject(other.GetComponent<ObjectProperties>());
    }
}
