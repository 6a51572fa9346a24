/*
 * Shows an on-screen frame rate plus vertex and triangle totals. Update counts frames, and once
 * more real time than f_UpdateInterval has passed, it divides the frames by the elapsed time. It
 * then restarts the count and rescans scene objects. OnGUI draws the latest values each GUI pass.
 */
using System;
using UnityEngine;

public class FPSShow : MonoBehaviour
{
	private void Start()
	{
		this.m_LastInterval = Time.realtimeSinceStartup;
		this.m_Frames = 0;
	}
	
	private void GetObjectStats()
	{
		// Both totals are reset to zero before each scan of all found GameObjects.
		FPSShow.VertexTotal = 0;
		FPSShow.TriangleTotal = 0;
		GameObject[] array = (GameObject[])UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
		foreach (GameObject go in array)
		{
			this.GetObjectStats(go);
		}
	}
	
	private void GetObjectStats(GameObject go)
	{
		MeshFilter[] componentsInChildren = go.GetComponentsInChildren<MeshFilter>();
	}
	
	private void OnGUI()
	{
		GUI.skin.label.normal.textColor = new Color(255f, 255f, 255f, 1f);
		GUI.Label(new Rect(0f, 10f, 200f, 200f), "FPS:" + this.m_FPS.ToString("f2"));
		string text = FPSShow.VertexTotal.ToString("#,##0 verts");
		GUILayout.Label(text, new GUILayoutOption[0]);
		string text2 = FPSShow.TriangleTotal.ToString("#,##0 tris");
		GUILayout.Label(text2, new GUILayoutOption[0]);
	}
	
	private void Update()
	{
		this.m_Frames++;
		// realtimeSinceStartup ignores Time.timeScale. The strict > means the interval must be
		// exceeded, not just reached.
		if (Time.realtimeSinceStartup > this.m_LastInterval + this.f_UpdateInterval)
		{
			// For example, 30 frames over 0.5 seconds gives 60 FPS; the frame that crossed the
			// interval is included in the count.
			this.m_FPS = (float)this.m_Frames / (Time.realtimeSinceStartup - this.m_LastInterval);
			this.m_Frames = 0;
			this.m_LastInterval = Time.realtimeSinceStartup;
			this.GetObjectStats();
		}
	}
	
	public float f_UpdateInterval = 0.5f;
	private float m_LastInterval;
	private int m_Frames;
	private float m_FPS;
	public static int VertexTotal;
	public static int TriangleTotal;
}
