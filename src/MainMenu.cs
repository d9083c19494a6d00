using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    public PlayerActions player;    
    public GameObject mainMenu;
    CapsuleCollider2D featherCol;
    [SerializeField] PlayAudio playAudio;

    // Start is called before the first frame update
    void Start()
    {
        featherCol = GameObject.FindWithTag("Player").GetComponentInChildren<CapsuleCollider2D>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void StartGame()
    {
        player.enabled = true;
        mainMenu.SetActive(false);
        playAudio.StartGame();
        featherCol.enabled = true;
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
