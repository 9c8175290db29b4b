/*
 * Lets the player drag the main camera across a background sprite and zoom with the scroll wheel,
 * while keeping the view inside the background's BoxCollider2D. Start restores the camera position
 * and size saved on the GameManager. If nothing is saved yet, it fits the view to the background
 * height. Each frame, Update applies the drag, pushes the camera back so no background edge is on
 * screen, applies and clamps the zoom, then writes the position and size back to the GameManager
 * for the next Start.
 */
using UnityEngine;

public class CameraPan : MonoBehaviour
{
    [SerializeField] GameObject background;
    bool isDragging;
    Vector3 lastMouse;
    BoxCollider2D backgroundCollider;
    Controller.GameManager manager;

    // Start is called before the first frame update
    void Start()
    {
        backgroundCollider = background.GetComponent<BoxCollider2D>();
        manager = FindObjectOfType<Controller.GameManager>();

        if(manager.hasLastSelectionCameraData){
            transform.localPosition = manager.lastSelectionCameraPosition;
            Camera.main.orthographicSize = manager.lastSelectionCameraSize;
        }else{  
            Camera.main.orthographicSize = backgroundCollider.bounds.size.y / 2;
        }
    }

    // Update is called once per frame
    void Update()
    {

        if(Input.GetMouseButtonDown(0)){
            lastMouse = Input.mousePosition;
        }

        if(Input.GetMouseButton(0)){
            // The delta is negated, so the background follows the cursor. The 0.025 factor scales
            // screen pixels to world units: a 40 pixel drag moves the camera 1 unit.
            Vector3 direction = -(Input.mousePosition - lastMouse);
            lastMouse = Input.mousePosition;
            transform.Translate(direction * 0.025f,Space.World);
        }

        Vector3 boundsOffset = Vector3.zero;
        Camera c = Camera.main;
        // Viewport coordinates run from 0 to 1 across the screen. A background min above 0, or a
        // max below 1, means that edge is inside the view.
        Vector3 p1 = c.WorldToViewportPoint(backgroundCollider.bounds.min);
        Vector3 p2 = c.WorldToViewportPoint(backgroundCollider.bounds.max);

        if(p1.x > 0){// left outside
            // The offset is the world distance between the screen edge and the background edge, so
            // translating by it lines the two up again.
            boundsOffset.x = (backgroundCollider.bounds.min - c.ViewportToWorldPoint(new Vector3(0,p1.y,p1.z))).x;
        }

        if(p1.y > 0){//bottom outside
            boundsOffset.y = (backgroundCollider.bounds.min - c.ViewportToWorldPoint(new Vector3(p1.x,0,p1.z))).y;
        }

        // The right and top checks run after left and bottom and overwrite their offset, so when
        // the background is narrower or shorter than the view, the right or top edge wins.
        if(p2.x < 1){//right outside
            boundsOffset.x = (backgroundCollider.bounds.max - c.ViewportToWorldPoint(new Vector3(1,p2.y,p2.z))).x;
        }

        if(p2.y < 1){//top outside
            boundsOffset.y = (backgroundCollider.bounds.max - c.ViewportToWorldPoint(new Vector3(p2.x,1,p2.z))).y;
        }

        //pan if bounds offset
        if(boundsOffset.x != 0 || boundsOffset.y != 0){
            transform.Translate(boundsOffset,Space.World);
        }

        //zoom
        c.orthographicSize -= Input.mouseScrollDelta.y;

        //clamp zoom
        if(c.orthographicSize * 2 > backgroundCollider.bounds.size.y){
            c.orthographicSize = backgroundCollider.bounds.size.y / 2;
        }

        if(c.orthographicSize * 2 * c.aspect > backgroundCollider.bounds.size.x){
            c.orthographicSize = backgroundCollider.bounds.size.x / 2 / c.aspect;
        }

        // This runs last, so the floor of 2 wins even over a background smaller than a 4-unit-high
        // view.
        if(c.orthographicSize < 2){ // zoom in limit
            c.orthographicSize = 2;
        }

        // Saved every frame, so leaving the scene at any moment keeps the latest view.
        manager.hasLastSelectionCameraData = true;
        manager.lastSelectionCameraPosition = transform.localPosition;
        manager.lastSelectionCameraSize = c.orthographicSize;
    }
}
