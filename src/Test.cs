using UnityEngine;

public class Test : MonoBehaviour
{
    [SerializeField] private string Id;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Disabling itself in the first Update makes the ID check run and log only once.
        enabled = false;
        if (IDCardVertifyUtils.Verification(Id))
        {
            Debug.Log("ssssssssssssssssssss");
        }
        else
        {
            Debug.Log("xxxxxxxxxxxxxxxxxxxxxxxx");
        }
    }
}
