using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps dialog canvases in order: the last one set to front is drawn over the others.
/// </summary>
public static class UIManager
{
	private const int FrontOrder = 100;
	private static readonly List<Canvas> _canvases = new List<Canvas>();
	private static int _lastOrder = FrontOrder;

	public static void SetToFront(Canvas canvas)
	{
		_canvases.Remove(canvas);
		if (_canvases.Count == 0)
			_lastOrder = FrontOrder;
		_canvases.Add(canvas);
		canvas.sortingOrder = ++_lastOrder;
	}

	public static void Remove(Canvas canvas)
	{
		_canvases.Remove(canvas);
	}
}
