/*
 * Rocks the object by shifting its rotation quaternion's z component by rotSpeed per second,
 * reversing direction whenever z reaches plus or minus rotLimit.
 */
using UnityEngine;

public class LogoJazz : MonoBehaviour {

    public bool rotRight = true;
    public float rotSpeed = 0.05f;

    public float rotLimit = 0.085f;
	// Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {

        Quaternion quat = transform.rotation;

        if (rotRight)
        {
            quat.z += (rotSpeed * Time.deltaTime);
        }
        else
        {
            quat.z -= (rotSpeed * Time.deltaTime);
        }

        // Flipping after the step lets z pass the limit by up to one frame's step before it turns
        // back.
        if (quat.z >= rotLimit || quat.z <= -rotLimit)
        {
            rotRight = !rotRight;
        }

        transform.rotation = quat;

	}
}
