/*
 * Every frame, turns this object's particle emission on while the left mouse button is held and
 * off otherwise.
 */
using UnityEngine;

public class Particle_Suck_Secondary_Control : MonoBehaviour
{
    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            gameObject.GetComponent<ParticleSystem>().enableEmission = true;
        }
        else
        {
            gameObject.GetComponent<ParticleSystem>().enableEmission = false;
        }
    }
}
