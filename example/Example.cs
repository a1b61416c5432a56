/*
 * Drives the game from text: Load queues the one level, and Run steps the frames a line asks for,
 * then returns a snapshot of the player, camera x, reflection and end text. The level is only
 * built once the first frame runs, so Run must step at least one frame before it can find the
 * player.
 */
using System;
using System.Linq;
using UnityEngine;
using static UnityEngine.Object;

public static class Example
{
	public static void Main()
	{
		Load();
		string line;
		while (Application.isPlaying && (line = Console.ReadLine()) != null)
		{
			Console.WriteLine(Run(line));
		}
	}

	public static void Load()
	{
		Application.levels = [Level];
		Application.LoadLevel(0);
	}

	public static string Run(string line)
	{
		string[] words = line.Split(' ');
		// The first word counts frames and the rest name keys held on each of them, so "30
		// RightArrow" holds that key for 30 frames.
		for (int i = 0; i < int.Parse(words[0]); i++)
		{
			Application.Frame(words[1..].Select(Enum.Parse<KeyCode>).ToArray());
		}
		Movements player = FindObjectsOfType<Movements>()[0];
		Vector3 p = player.transform.position;
		Vector2 v = player.rigidbody2D.velocity;
		return $"player {p.x:F2} {p.y:F2} velocity {v.x:F2} {v.y:F2} camera {FindObjectsOfType<CameraFollow>()[0].transform.position.x:F2} reflection {player.m_reflection.renderer.enabled} end {FindObjectsOfType<GUIText>()[0].enabled}";
	}

	static void Level()
	{
		// Sizes are full extents: this floor spans x -5.5 to 29.5 and y -0.1 to 0.1, on layer 8,
		// the layer the ground mask picks.
		Box(12f, 0f, 35f, 0.2f, 8);
		Box(-4f, 1.5f, 1f, 3f, 8);
		Box(-3f, -1.1f, 1f, 2f, 8);
		// The player sits on layer 0, outside the ground mask, and falls until its bottom meets
		// the floor top, near y 0.6.
		GameObject player = Box(0f, 1f, 1f, 1f, 0);
		player.AddComponent<Rigidbody2D>();
		Movements movements = player.AddComponent<Movements>();
		movements.m_groundLayers.value = 1 << 8;
		movements.m_reflection = new GameObject().AddComponent<Renderer>().transform;
		GameObject camera = new();
		camera.AddComponent<CameraFollow>().m_target = player.transform;
		camera.AddComponent<CameraPostProcess>().m_distortion = new();
		GameManager goal = new GameObject().AddComponent<GameManager>();
		goal.transform.position = new(12f, 0f);
		goal.m_player = player;
		goal.m_endText = new() { goal.gameObject.AddComponent<GUIText>() };
		goal.m_endText[0].enabled = false;
	}

	static GameObject Box(float x, float y, float width, float height, int layer)
	{
		GameObject box = new();
		box.layer = layer;
		box.transform.position = new(x, y);
		box.AddComponent<BoxCollider2D>().size = new(width, height);
		return box;
	}
}
