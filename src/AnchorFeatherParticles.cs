using UnityEngine;

public class AnchorFeatherParticles : MonoBehaviour
{
    private Vector3 anchor = Vector3.zero;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Reapplied every frame so the object stays at the anchor while its parent moves.
        transform.position = anchor;
    }

    public void SetAnchor(Vector3 position)
    {
        anchor = position;
    }
}
