/*
 * Stretches this object's mesh so it exactly fills the camera's view at the object's depth. Awake
 * picks the assigned camera, or the main camera if none is set, and then calls ScaleThis once.
 * ScaleThis asks GetCorners for the four frustum corners at that distance and divides the view's
 * width and height by the mesh's own width and height. Later changes to field of view, aspect or
 * depth are not followed.
 */
using UnityEngine;

public class AdapterMainCamera : MonoBehaviour {

	
	protected Mesh mesh;
	protected Transform tx;
	
	public Camera theCamera;
	
	
	public void Awake()
	{
		mesh = GetComponent<MeshFilter>().mesh;
		if(theCamera == null)
		{
			theCamera = Camera.main;
		}
		tx = theCamera.transform;
		ScaleThis();
	}
	
	
	private void ScaleThis()
	{
		// The local z value is taken as the distance along the camera's forward axis.
		float depth = this.transform.localPosition.z;                              
		Vector3[] corners = GetCorners(depth);
		float x = (corners[0]-corners[1]).magnitude;
		float y = (corners[1]-corners[3]).magnitude;
		Vector3[] vertices = mesh.vertices;
		// Vertex 0's x and y, doubled, are taken as the mesh's full width and height, so the mesh
		// is expected to be centred on its pivot. Example: a mesh whose vertex 0 is at (-0.5,
		// -0.5) and a view 10 units wide give an x scale of 10 / 1 = 10.
		float diffX = x / Mathf.Abs(vertices[0].x * 2);
		float diffY = y / Mathf.Abs(vertices[0].y * 2);
		this.transform.localScale = new Vector3(diffX,diffY,1);
	}
	
	
	private Vector3[] GetCorners(float distance)
	{
		// Order: 0 upper left, 1 upper right, 2 lower left, 3 lower right. ScaleThis measures 0 to
		// 1 as the full width and 1 to 3 as the full height.
		Vector3[] corners = new Vector3[4];
		float halfFOV = (theCamera.fieldOfView * 0.5f) * Mathf.Deg2Rad;
		float aspect = theCamera.aspect;
 
		// height is half the view height. At distance 10 with a 60° field of view, tan(30°) ≈
		// 0.577 gives 5.77, and an aspect of 16/9 gives a half width of about 10.26.
		float height = distance * Mathf.Tan(halfFOV);
		float width = height * aspect;
 
		// UpperLeft
		corners[0]  = tx.position;
		corners[0] -= tx.right * width;
		corners[0] += tx.up * height;
		corners[0] += tx.forward * distance;
 
		// UpperRight
		corners[1]  = tx.position;
		corners[1] += tx.right * width;
		corners[1] += tx.up * height;
		corners[1] += tx.forward * distance;
 
		// DownLeft
		corners[2]  = tx.position;
		corners[2] -= tx.right * width;
		corners[2] -= tx.up * height;
		corners[2] += tx.forward * distance;
 
		// DownRight
		corners[3]  = tx.position;
		corners[3] += tx.right * width;
		corners[3] -= tx.up * height;
		corners[3] += tx.forward * distance;

		return corners;
	
	}
}
