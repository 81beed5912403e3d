/*
 * Draws a short-lived Vectrosity ray whose start slides from the origin toward a target over a
 * given duration. Initialize stores the endpoints and enables Update, which rebuilds the line
 * every frame. UpdateTargetPosition lets the ray follow a moving target. When time runs out, the
 * line is destroyed, this instance is removed from GameLogic's line list and its object is
 * destroyed.
 */
using UnityEngine;
using Vectrosity;

public class LineLerp : MonoBehaviour 
{

	private bool isInitialized = false;

	private Vector3 origin = Vector3.zero;
    private Vector3 target = Vector3.zero;
    private Color color = Color.white;
    private VectorLine vectorLine;

    private float timer = 0.0f;
    private float duration = 0.0f;

    private GameLogic gameLogic;

    public void Initialize(Vector3 _origin, Vector3 _target, float _duration, Color _color, GameLogic _gameLogic)
    {
    	origin = _origin;
    	target = _target;
    	duration = _duration;
    	color = _color;
    	gameLogic = _gameLogic;

        vectorLine = VectorLine.SetRay3D(color, origin, target);

        isInitialized = true;
    }

    public void UpdateTargetPosition(Vector3 _target)
    {
    	target = _target;
    }

	void Update () 
	{
		if ( !isInitialized )
			return;

	    timer += Time.deltaTime;

	    if ( timer > duration )
	    {
	    	VectorLine.Destroy(ref vectorLine);
	    	gameLogic.GetLineList().Remove(this);

	    	Destroy(this.gameObject);

	    	return;
	    }

	    float percentage = timer / duration;

	   	VectorLine.Destroy(ref vectorLine);

        Vector3 direction = GetDirection(origin, target);
	    // The ray starts timer/duration of the way along; for example, 0.25 s into 0.5 s it starts
	    // at the midpoint.
	    Vector3 rayOrigin = Vector3.Lerp(origin, target, percentage);
        vectorLine = VectorLine.SetRay3D(color, rayOrigin, direction);

        vectorLine.lineWidth = 16.0f;
        vectorLine.material = (Resources.Load("Effects/falloffLineAdd", typeof(Material)) as Material);
	}

    public Vector3 GetDirection(Vector3 _origin, Vector3 _target)
    {
        return (origin - target).normalized;
    }
}
