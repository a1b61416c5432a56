/*
 * Restarts the scene on R, quits on Escape, and shows every end text once the player comes within
 * five units of this object.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameManager : MonoBehaviour {
	public GameObject m_player;
	public List<GUIText> m_endText;

	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.R))
		{
			Application.LoadLevel(Application.loadedLevel);
		}
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
		if(Vector3.Distance(m_player.transform.position, this.transform.position) < 5)
		{
			// Nothing here hides them again, so they stay shown.
			foreach(GUIText text in m_endText)
			{
				text.enabled = true;
			}
		}
	}
}
