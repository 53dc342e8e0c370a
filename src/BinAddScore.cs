/*
 * Scores one point for each ObjectProperties object entering this trigger; still-suckable ones are
 * also barred from the vacuum and reparented beside this bin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BinAddScore : MonoBehaviour
{
  private void OnTriggerEnter(Collider other)
  {
    ObjectProperties op = other.GetComponent<ObjectProperties>();
    if (op != null)
    {
            if (op.isSuckable)
            {
                op.isSuckable2 = false;
                op.isSuckable = false;
                StartCoroutine(delay(op));
                op.gameObject.transform.SetParent(transform.parent);
            }
        PlayerManager.instance.AddScore(1);
    }
  }

    /// <summary>
    /// Physics keeps moving the object for 0.4 seconds before its rigidbody turns kinematic.
    /// </summary>
    IEnumerator delay(ObjectProperties op)
    {
        
        yield return new WaitForSeconds(0.4f);
        

        op.rb.isKinematic = true;
    }

}
