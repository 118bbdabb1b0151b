using UnityEngine;

/// <summary>
/// Has no behaviour; flipper motion is driven from scrPlayer.
/// </summary>
public class scrFlipper : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
