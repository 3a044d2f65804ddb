using UnityEngine;

/// <summary>
/// Snaps an object to one of a row of grids, each one grid width wide. A scrolled page content sits
/// at offset - n * width for grid n; a marker such as the glow bar sits at offset + n * width, with n
/// counted from the base that the caller gives.
/// </summary>
public class SnapToGrid
{
	private int pages;
	private float gridWidth;
	private int offset;
	private int selectedGrid;

	public void AssignValue(int _pages, float _gridWidth, int _offset)
	{
		pages = _pages;
		gridWidth = _gridWidth;
		offset = _offset;
	}

	public void StartSnapping(int _x, GameObject _scrollObject)
	{
		selectedGrid = Mathf.Clamp(Mathf.RoundToInt((offset - _x) / gridWidth), 0, pages - 1);
		MoveTo(_scrollObject, offset - selectedGrid * gridWidth);
	}

	public void StartSnapping(int _fromGrid, int _toGrid, GameObject _marker, int _base)
	{
		selectedGrid = _toGrid + _base;
		MoveTo(_marker, offset + selectedGrid * gridWidth);
	}

	public int GetSelectedGrid()
	{
		return selectedGrid;
	}

	private static void MoveTo(GameObject _object, float _x)
	{
		Vector3 position = _object.transform.localPosition;
		_object.transform.localPosition = new Vector3(_x, position.y, position.z);
	}
}
