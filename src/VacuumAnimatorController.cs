/*
 * Wraps the Animator on this object, turning walk, suck, shoot and stop-suck into bool parameter
 * changes; only suck is ever set back to false.
 */
using UnityEngine;

public class VacuumAnimatorController : MonoBehaviour
{
    Animator animator;
	private void Awake()
	{
        animator = GetComponent<Animator>();
	}

	void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void WalkAnimation()
    {
        animator.SetBool("walk", true);
    }

    public void Suck()
    {
        animator.SetBool("suck", true);
    }

    public void Shoot()
    {
        animator.SetBool("shoot", true);
    }

    public void StopSuck()
    {
        animator.SetBool("suck", false);
    }

    
}
