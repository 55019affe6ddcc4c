using UnityEngine;

public class PlayerBall : MonoBehaviour {
    public float size = 3.0f;

	// Use this for initialization
	void Start () {
	
	}

    void FixedUpdate()
    {
    }

    public void OnTriggerEnter(Collider col)
    {
        ClingObj obj = col.gameObject.GetComponent<ClingObj>();
        if (obj)
        {
            float size = 1;
            BoxCollider boxObj = col.gameObject.GetComponent<BoxCollider>();
            SphereCollider sphereObj = col.gameObject.GetComponent<SphereCollider>();
            if (boxObj)
            {
                size = boxObj.size.x * boxObj.size.y * boxObj.size.z;
            }
            if (sphereObj)
            {
                size = sphereObj.radius * 2;
            }
            
            print(name + " OnTriggerEnter " + obj + " size " + size);
            obj.transform.parent = transform;
            obj.transform.localPosition *= 0.7f;
        }
    
    }
}
