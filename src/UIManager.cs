using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps dialog canvases in order: the last one set to front is drawn over the others.
/// </summary>
public static class UIManager
{
	private const int FrontOrder = 100;
	private static readonly List<Canvas> _canvases = new List<Canvas>();

	public static void SetToFront(Canvas canvas)
	{
		_canvases.Remove(canvas);
		_canvases.Add(canvas);
		canvas.sortingOrder = FrontOrder + _canvases.Count;
	}

	public static void Remove(Canvas canvas)
	{
		_canvases.Remove(canvas);
	}
}
