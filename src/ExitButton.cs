/*
 * Button handlers for returning to the map through the GameManager and for quitting. On Start, the
 * object is destroyed on excluded platforms in scene build index 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ExitButton : MonoBehaviour
{
    [SerializeField] RuntimePlatform[] excludedPlatforms;
    void Start()
    {
        foreach (RuntimePlatform platform in excludedPlatforms)
        {
            if(Application.platform == platform){
                if(SceneManager.GetActiveScene().buildIndex == 0){
                    Destroy(this.gameObject);
                }
            }
        }
    }

    public void ReturnToMap(){
        var manager = FindObjectOfType<Controller.GameManager>();
        // Does nothing when no GameManager exists.
        if(manager != null){
            manager.ReturnToMap();
        }
    }

    public void Exit(){
        Application.Quit();
    }

}
