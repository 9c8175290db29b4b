/*
 * A clickable fight-map node that starts its scene's fight and draws shaded lines to its child
 * nodes. In Start, each node reads its completed state from the GameManager and registers itself
 * as a parent of each non-null child. Each frame, a node is unlocked if it has no parents or any
 * parent is completed; unlocked nodes are tinted white and locked ones black. Lines are created
 * lazily per child and colored by both nodes' states. Hovering an unlocked node lights its Glow
 * and plays a sound.
 */
using System.Collections.Generic;
using UnityEngine;

public class FightNode : MonoBehaviour
{
    SpriteRenderer spriteRenderer;
    [SerializeField] FightNode[] children;
    [SerializeField] float lineOffset = 1;
    [SerializeField] float lineWidthStart = 0.1f;

    [SerializeField] float lineWidthEnd = 0.1f;
    [SerializeField] float lineWidth = 0.1f;
    [SerializeField] float lineDistance = 0.5f;

    [SerializeField] [ColorUsage(true, true)] Color hoverColor = Color.white;
    /// <summary>
    /// Filled only by parent nodes in their Start.
    /// </summary>
    List<FightNode> parents = new List<FightNode>();
    public bool completed = false;
    [SerializeField] string sceneName;
    [SerializeField] Shader lineShader;
    bool unlocked = false;
    Glow glow;
    AudioSource audioHover;
    /// <summary>
    /// One LineRenderer per child, created on the first Update that sees that child and reused
    /// afterwards.
    /// </summary>
    Dictionary<FightNode, LineRenderer> lineRenderers = new Dictionary<FightNode, LineRenderer>();
    Controller.GameManager manager;
    // Start is called before the first frame update
    void Start()
    {
        manager = FindObjectOfType<Controller.GameManager>();
        completed = manager.IsCompleted(sceneName);
        spriteRenderer = GetComponent<SpriteRenderer>();
        glow = GetComponent<Glow>();
        audioHover = GetComponent<AudioSource>();

        foreach (FightNode child in children)
        {
            if(child != null){
                child.parents.Add(this);
            }
        }
    }

    void Update()
    {
        // Nodes without parents are always open; the others open as soon as any one parent is
        // completed.
        if(parents.Count == 0){
            unlocked = true;
        }else{
            unlocked = false;
            foreach (FightNode parent in parents)
            {
                if(parent.completed == true){
                    unlocked = true;
                    break;
                }
            }
        }

        if(unlocked){
            spriteRenderer.color = Color.white;
        }else{
            spriteRenderer.color = Color.black;
        }

        foreach (FightNode child in children)
        {
            if(child != null){
                if(!lineRenderers.ContainsKey(child)){
                    var lr = new GameObject().AddComponent<LineRenderer>();
                    lr.material = new Material(lineShader);
                    lineRenderers.Add(child, lr);
                }

                // Black by default, white once this node is completed and the child is unlocked,
                // green once both are completed. The green check runs last, so it takes
                // precedence.
                Color color = Color.black;
                if(child.unlocked && completed){
                    color = Color.white;
                }
                if(child.completed && completed){
                    color = Color.green;
                }
                Vector3 diff = (child.transform.position - transform.position);
                // Both ends are pulled in by lineOffset along the connection, so the line stops
                // short of each node.
                Vector3 offsetVec = diff.normalized * lineOffset; 

                DrawConnection(lineRenderers[child],transform.position + offsetVec,child.transform.position - offsetVec, color);
            }
        }
    }

    void DrawConnection(LineRenderer lr,Vector3 start, Vector3 end, Color color){

        // Endpoints, color, width and lineDistance go to the shader as material properties, so
        // these names must match the shader's.
        lr.material.SetVector("startPoint", start);
        lr.material.SetVector("endPoint", end);
        lr.material.SetVector("lineColor", color);
        lr.material.SetFloat("lineWidth", lineWidth);
        lr.material.SetFloat("distanceLines", lineDistance);

        lr.startColor = color;
        lr.endColor = color;
        lr.startWidth = lineWidthStart;
        lr.endWidth = lineWidthEnd;
        // Moves both line points 0.01 further along z than the nodes.
        Vector3 offset = new Vector3(0, 0, 0.01f);
        lr.SetPosition(0,start + offset);
        lr.SetPosition(1,end + offset);        
    }

    private void OnMouseDown() {
        // Locked nodes ignore clicks.
        if(unlocked){
            manager.StartFight(sceneName);
        }
    }

    private void OnMouseEnter() {
        if(unlocked){
            glow.SetColor(hoverColor);
            audioHover.Play();
        }
    }

    private void OnMouseExit() {
        // Resets the outline to fully transparent, not back to Glow's startColor.
        glow.SetColor(new Color(0,0,0,0));
    }

}
