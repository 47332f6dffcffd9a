using UnityEngine;
using System.Linq;

/// <summary>
/// The pictures the room shows, one array per kind, indexed by master id (the interior by step).
/// The sheet and sprite names are the ones the other screens load for the same pictures.
/// </summary>
public class ResourceManager : SingletonMonoBehaviour<ResourceManager>
{
	public Sprite[] spMaterial;
	public Sprite[] spSweets;
	public Sprite[] spPictureBook;
	public Sprite[] spWall;
	public Sprite[] spFloor;
	public Sprite[] spTable;

	public void Awake()
	{
		DontDestroyOnLoad(gameObject);

		spMaterial = Enumerable.Range(0, DataManager.GetDataWithLabel("m_ingredient").Count)
			.Select(id => DataManager.GetSprite("Sprites/material_" + (id / 9 + 1), "material_" + (id / 9 + 1) + "_" + id % 9)).ToArray();
		spSweets = Enumerable.Range(0, DataManager.GetDataWithLabel("m_sweets").Count)
			.Select(id => DataManager.GetSprite("Sprites/sweets_" + (id / 9 + 1), "sweets_1_" + id)).ToArray();
		spPictureBook = Enumerable.Range(0, DataManager.GetDataWithLabel("m_metamorphosis").Count)
			.Select(id => DataManager.GetSprite("Sprites/picture_book_" + (id / 4 + 1), "picture_book_1_" + id)).ToArray();

		spWall = Interior("wall");
		spFloor = Interior("floor");
		spTable = Interior("table");
	}

	private Sprite[] Interior(string kind)
	{
		return Enumerable.Range(0, 5).Select(step => DataManager.GetSprite("Sprites/room_1", kind + "_" + step)).ToArray();
	}
}
