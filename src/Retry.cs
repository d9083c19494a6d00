using UnityEngine.SceneManagement;
using UnityEngine;

public class Retry : MonoBehaviour
{
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ReloadScene()
    {
        SceneManager.LoadScene(0);
    }

}
