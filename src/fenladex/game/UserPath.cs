/*
 * Lets the player steer one aircraft by dragging a path from it. A touch that begins on the plane
 * starts a drag, and each finger move beyond pathStepSize appends a ground-snapped waypoint. The
 * plane consumes waypoints at its move speed and flies straight once they run out. Movement stays
 * inside the first "AirplaneArea" by reflecting off its border, which also clears the path. The
 * drawn line mirrors the remaining path, and the graphics roll into turns.
 */
using UnityEngine;
using fenladex;
using fenladex.input;
using fenladex.body;
using System.Collections.Generic;
using fenladex.math;


namespace fenladex.game{
[RequireComponent(typeof(Collider))]
public class UserPath : MonoBehaviour {

	/// <summary>
	/// Caps the waypoint count; input stops adding once the path holds this many.
	/// </summary>
	public int LineSegments = 20;
	public float MoveSpeed = 1f;

    public float pathStepSize = 0.5f;



    public CurveLineRenderer LineRenderer;
    public bool TiltOnTurns = true;
    public Transform GfxContainer;
    public float MoveSpeedMultiplier = 1f;

    public bool KeepInsideArea = true;

	private List<Vector3> path = new List<Vector3>();

	TouchInput input;
	InputHelper inputHelper;

    bool isDragging;
	Vector3 lastPos;

    float lastGfxRotation;

    Collider groundCollider;
    Area boundsArea;

    bool lineHidden;

    int tick;
	// Use this for initialization
	void Start () {
        // A random phase from 0 to 2, so planes refresh their idle lines on different frames.
        tick = UnityEngine.Random.Range(0,3);

		input = Dependencies.Get<TouchInput>();

		inputHelper = Dependencies.Get<InputHelper>();


        groundCollider = GameObject.FindGameObjectWithTag("GroundCollider").GetComponent<Collider>();

        boundsArea = Area.GetAreas("AirplaneArea")[0];

        // The line moves to the plane's parent so it does not follow the plane; OnDestroy removes
        // it together with the plane.
        LineRenderer.transform.parent = transform.parent;
        LineRenderer.transform.position = Vector3.up;

        HideLine();
	}
    void OnDestroy(){
        if(LineRenderer != null && LineRenderer.gameObject != null){
            Destroy(LineRenderer.gameObject);
        }
    }

    void HideLine(){
        LineRenderer.ClearVertices();
        LineRenderer.Invalidate();
        lineHidden = true;
    }

    void StartDrag(){
        isDragging = true;
        Vector3 pos;
        // If the touch cannot be mapped to the world, dragging still starts, but the old path and
        // lastPos are kept.
        bool success = inputHelper.WorldFromInput(true, out pos);
        if(!success) return;
		lastPos = pos;

		path.Clear();
        LineRenderer.ClearVertices();
        LineRenderer.Invalidate();
    }


	// Update is called once per frame
	void Update () {
        HandleInput();
        MoveAlongPath();
        // Redraws every frame while dragging, and otherwise every third frame.
        if(isDragging || tick++%3 == 0)
            UpdateLine();

    }
    void UpdateLine(){

        

        // Fewer than two waypoints hides the line; lineHidden keeps it from being cleared again on
        // every frame.
        if(path.Count < 2) {
            if(!lineHidden)HideLine();
            return;
        }
        lineHidden = false;

        LineRenderer.ClearVertices();
        // The line starts at the plane, so it shortens as waypoints are consumed.
        LineRenderer.AddVertex(transform.position);
        LineRenderer.SetVertices(path);
        LineRenderer.Invalidate();
    }

    void MoveAlongPath(){
    	float movement = MoveSpeed*MoveSpeedMultiplier * Time.deltaTime;
        float turn = 0;


		// With no path, the plane flies along its flat forward, aimed at the ground height one
		// unit ahead, so its altitude follows the terrain.
		if(path.Count == 0){
            Vector3 forw = transform.forward;
            forw.y = 0;
            forw.Normalize();
            var target = transform.position + forw;
            
            RaycastHit hit;
            var ray = new Ray(new Vector3(target.x, 500, target.z), -Vector3.up);
            if(groundCollider.Raycast(ray, out hit, 1000)){
                target = hit.point;
            }
            forw = target - transform.position;
            forw.Normalize();

            forw = CheckBounds(transform.position, forw, movement);

            transform.position += forw * movement;
			transform.forward = Vector3.Lerp(transform.forward, forw, Time.deltaTime);
		}else{
			// Spends the frame's movement across waypoints. With movement 0.3 and the next
			// waypoint 0.1 away, it moves 0.1, removes that waypoint, and spends 0.2 toward the
			// following one.
			float remaining = movement;
			while(remaining > 0 && path.Count > 0){
				movement = remaining;
				var pos = transform.position;
				var next = path[0];

				var toNext = next - pos;
				if(movement > toNext.magnitude){
					movement = toNext.magnitude;
					path.RemoveAt(0);
				}

				toNext.Normalize();

                toNext = CheckBounds(pos, toNext, movement);

				transform.position += toNext * movement;
				remaining -= movement;



                var dot = Vector3.Dot(transform.forward, toNext);
                // Turn-rate factor: 1 when the target is ahead, rising to 4 when it is directly
                // behind.
                dot = Mathf.Clamp01(-dot)*3f+1;
                //breaks less if angle is wide and moves faster.. feels better

				transform.forward = Vector3.Lerp(transform.forward, toNext, Time.deltaTime * dot);
                if(TiltOnTurns){
                    // Cross(forward, up) points left in Unity's left-handed frame. The roll target
                    // is twice the sideways component, clamped to -1..1.
                    Vector3 maxLeft = Vector3.Cross(transform.forward, Vector3.up);
                    var dp = Vector3.Dot(maxLeft, toNext);
                    turn = Mathf.Clamp(dp*2, -1,1);
                }
                else{
                    turn = 0;
                }
			}
		}
        // Roll eases toward its target; with no path the target is 0, so the plane levels out.
        // turn is treated as radians, so the roll peaks near 57 degrees.
        turn = Mathf.Lerp(lastGfxRotation, turn, Time.deltaTime);
        GfxContainer.localRotation = Quaternion.Euler(0,0,turn*Mathf.Rad2Deg);

        lastGfxRotation = turn;
    }

    /// <summary>
    /// Reflects the flat direction off the border edge the next step would cross, using r = d -
    /// 2(d·n)n with n the edge's unit normal. The y part is kept, the plane turns at once, and the
    /// path is dropped.
    /// </summary>
    Vector3 CheckBounds(Vector3 pos, Vector3 dir, float moveDist){
        Vector2 pos2 = new Vector2(pos.x, pos.z);
        Vector2 dir2 = new Vector2(dir.x, dir.z);

        dir2 *= moveDist;

        int edge = boundsArea.LineVsBorder(pos2, pos2+dir2);


        if(edge > -1){
            var v1 = boundsArea.Verts[edge];
            // Wraps back to vertex 0 for the closing edge.
            var v2 = boundsArea.Verts[(edge+1)%boundsArea.Verts.Count];

            var edgeDir = v2-v1;
            var n = new Vector2(-edgeDir.y, edgeDir.x);
            n.Normalize();

            var flatDir = new Vector2(dir.x, dir.z);
            var min = -2 * Vector2.Dot(flatDir, n) * n;
            var reflected = min + flatDir;

            dir.x = reflected.x;
            dir.z = reflected.y;
            transform.forward = dir;

            path.Clear();
        }

        return dir;
    }


    //////////////////////////////////////
    /// Input
    //////////////////////////////////////


	void HandleInput(){
		if(input.TouchCount == 1){
			if(input.Touch.Phase == TouchPhase.Began && !isDragging){
				if(inputHelper.ActiveObject == gameObject){
					StartDrag();
				}
			}
		}

		// The drag ends only when every finger has lifted.
		if(input.TouchCount == 0){
			if(isDragging){
                isDragging = false;
            }
		}

		if(isDragging) {
			if(path.Count >= LineSegments) return;

			Vector3 pos;
			bool success = inputHelper.WorldFromInput(true, out pos);
			
			if(success){

				// Distance is measured from the last waypoint or the drag start, not from the
				// plane.
				if(Vector3.Distance(pos, lastPos) > pathStepSize){
					AddNewWaypoint(pos);
				}
            }
		}
	}

	void AddNewWaypoint(Vector3 pos){
    	var dir = transform.forward;
    	var prev = transform.position;
    	
    	if(path.Count > 0){
    		prev = path[path.Count-1];
    	}
    	if(path.Count > 1){
    		dir = path[path.Count-1] - path[path.Count-2]; 
    		dir.Normalize();
    	}
    	
    	dir.y = 0;
    	dir.Normalize();

        var delta = pos - prev;
        // Clamps each step to twice pathStepSize from the last waypoint or the plane. With
        // pathStepSize 0.5 and a finger 3 units away, the waypoint lands 1 unit toward it; lastPos
        // moves there, so later frames keep adding waypoints until the path catches up.
        if(delta.magnitude > pathStepSize*2){
            delta = delta.normalized*pathStepSize*2;
        }
        pos = prev + delta;

        RaycastHit hit;
        var ray = new Ray(new Vector3(pos.x, 500, pos.z), -Vector3.up);
        // Snaps the waypoint onto the ground when the downward ray hits.
        if(groundCollider.Raycast(ray, out hit, 1000)){
            pos = hit.point;
        }
        
		path.Add(pos);
		lastPos = pos;
	}

}
}
